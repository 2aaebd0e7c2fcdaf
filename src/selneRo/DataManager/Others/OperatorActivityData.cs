/*
 * Holds one operations activity, parsed from a string array whose column positions follow the
 * Attributes enum. LoadAttributesFromNode fills the properties, keeps the raw time strings, turns
 * escaped "\n" text into real newlines and parses the award string through SetAwards. Each
 * DateTime getter first calls UpdateTime. That method reparses the stored time strings and shifts
 * them by ServerTime.offsetTimeZone hours whenever that offset differs from the one last applied.
 * stringArray rebuilds a string array in the same column layout, with newlines escaped again, and
 * caches it on first read.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.ConfigFile;
using selneRo.GameLogic.GameStrategy;

namespace selneRo.DataManager.Others
{
    /// <summary>
    /// 运营活动具体数据，未做改变通知
    /// </summary>
    public class OperatorActivityData
    {
        /// <summary>
        /// User tags an activity is limited to: new players and returning players.
        /// </summary>
        public enum OperActTag
        {
            /// <summary>
            /// Each value is cast from the matching UserTag member, so an integer tag compares
            /// directly against either source.
            /// </summary>
            NewPlayerHonor = (int)selneRo.GameLogic.Others.UserTag.New,
            BackPlayer = (int)selneRo.GameLogic.Others.UserTag.Back,
        }

        /// <summary>
        /// 运营活动属性
        /// </summary>
        public enum Attributes
        {
            /// <summary>
            /// Member order fixes the column index, both in the node array read by
            /// LoadAttributesFromNode and in stringArray. ID is 0 and Tag is 16.
            /// </summary>
            ID,           
            Page,          
            BeginTime,     
            EndTime,       
            ShowBeginTime, 
            ShowEndTime,   
            Type,          
            ConditionItemID,
            Condition,     
            ButtonJump,    
            Award,         
            Desc,          
            Intro,         
            Menu,         
            Version,       
            Sort, 
            Tag,
            
            /// <summary>
            /// Max equals the member count, 17, and sizes the array built by stringArray.
            /// </summary>
            Max,
        }

        /// <summary>
        /// 活动编号
        /// </summary>
        public int ID { get; internal set; }

        /// <summary>
        /// 活动类型
        /// </summary>
        public int activityType { get; internal set; }

        /// <summary>
        /// 活动标签页
        /// </summary>
        public int activityPage { get; internal set; }

        /// <summary>
        /// This cache is filled once by stringArray. Later changes through the internal setters, or
        /// a second load, do not refresh it.
        /// </summary>
        private string[] mStrings;
        /// <summary>
        /// 活动开始时间及格式   
        /// </summary>
        public string strBeginTime { get; internal set; }

        /// <summary>
        /// 活动结束时间及格式
        /// </summary>
        public string strEndTime { get; internal set; }

        private DateTime mBeginTime;

        /// <summary>
        /// Reading this property also runs UpdateTime, so the value reflects the current server
        /// offset.
        /// </summary>
        public DateTime beginTime
        {
            get
            {
                UpdateTime();
                return mBeginTime;
            }
            private set
            {
                mBeginTime = value;
            }
        }
        private DateTime mEndTime;
        /// <summary>
        /// 活动结束时间
        /// </summary>
        public DateTime endTime
        {
            get
            {
                UpdateTime();
                return mEndTime;
            }
            private set
            {
                mEndTime = value;
            }
        }

        /// <summary>
        /// 活动显示开始时间
        /// </summary>
        public string strShowBeginTime { get; internal set; }

        /// <summary>
        /// 活动显示结束时间
        /// </summary>
        public string strShowEndTime { get; internal set; }

        private DateTime mShowBeginTime;
        /// <summary>
        /// 活动显示开始时间
        /// </summary>
        public DateTime showBeginTime 
        {
            get 
            {
                UpdateTime();
                return mShowBeginTime; 
            }
            private set 
            { 
                mShowBeginTime = value; 
            }
        }

        private DateTime mShowEndTime;
        /// <summary>
        /// 活动显示结束时间
        /// </summary>
        public DateTime showEndTime 
        {
            get 
            {
                UpdateTime();
                return mShowEndTime;
            }
            private set
            {
                mShowEndTime = value;
            }
        }

        /// <summary>
        /// 活动描述文字
        /// </summary>
        public string description { get; internal set; }

        /// <summary>
        /// New awards are only ever added to this list, by SetAwards. awardList hands out a
        /// read-only wrapper over the same list, so later additions show through it.
        /// </summary>
        private List<OperatorActivityAward> mAwardList = new List<OperatorActivityAward>();
        /// <summary>
        /// 活动奖励
        /// </summary>
        public IList<OperatorActivityAward> awardList { get { return mAwardList.AsReadOnly(); } }

        /// <summary>
        /// 条件物品ID
        /// </summary>
        public int conditionItemID { get; internal set; }

        /// <summary>
        /// 条件物品数量
        /// </summary>
        public int conditionCount { get; internal set; }

        /// <summary>
        /// 按钮跳转类型
        /// </summary>
        public ButtonJumpType buttonJumpType { get; internal set; }

        /// <summary>
        /// 活动标题
        /// </summary>
        public string mainTitle { get; internal set; }

        /// <summary>
        /// 活动显示顺序索引
        /// </summary>
        public int indexOfSameType { get; internal set; }

        /// <summary>
        /// 活动说明（活动icon界面tips）
        /// </summary>
        public string intro { get; internal set; }

        /// <summary>
        /// 活动版本
        /// </summary>
        public int version { get; internal set; }

        /// <summary>
        /// 排序字段
        /// </summary>
        public int sort { get; internal set; }

        /// <summary>
        /// 标签
        /// </summary>
        public int tag { get; internal set; }

        /// <summary>
        /// 运营活动客户端使用的属性列表
        /// </summary>
        public string[] stringArray
        {
            get
            {
                // The array is built on first access only, and unset columns stay null.
                if (mStrings == null)
                {
                    mStrings = new string[(int)Attributes.Max];
                    mStrings[(int)Attributes.ID] = ID.ToString();
                    mStrings[(int)Attributes.Page] = activityPage.ToString();
                    mStrings[(int)Attributes.BeginTime] = strBeginTime;
                    mStrings[(int)Attributes.EndTime] = strEndTime;
                    mStrings[(int)Attributes.Type] = activityType.ToString();
                    mStrings[(int)Attributes.Condition] = conditionCount.ToString();
                    mStrings[(int)Attributes.ButtonJump] = ((int)buttonJumpType).ToString();
                    // This is the raw award string passed to SetAwards, not something rebuilt from
                    // the parsed list.
                    mStrings[(int)Attributes.Award] = mAwardStr;
                    // This reverses the unescaping done at load, so each column stays on a single
                    // line.
                    mStrings[(int)Attributes.Desc] = description.Replace("\n", "\\n");
                    mStrings[(int)Attributes.Intro] = intro.Replace("\n", "\\n");
                    mStrings[(int)Attributes.Menu] = mainTitle;
                    mStrings[(int)Attributes.Version] = version.ToString();
                    mStrings[(int)Attributes.ConditionItemID] = conditionItemID.ToString();
                    mStrings[(int)Attributes.ShowBeginTime] = strShowBeginTime;
                    mStrings[(int)Attributes.ShowEndTime] = strShowEndTime;
                    mStrings[(int)Attributes.Sort] = sort.ToString();
                    mStrings[(int)Attributes.Tag] = tag.ToString();
                }
                return mStrings;
            }
        } 

        public void LoadAttributesFromNode(string[] node)
        {
            // A null node leaves every property as it was.
            if (node == null)
            {
                return;
            }
            ID = (int)ConfigFileHelper.Parse(node, (int)Attributes.ID, 0);
            activityType = (int)ConfigFileHelper.Parse(node, (int)Attributes.Type, 0);
            activityPage = (int)ConfigFileHelper.Parse(node, (int)Attributes.Page, 0);
            strBeginTime = (string)ConfigFileHelper.Parse(node, (int)Attributes.BeginTime, string.Empty);
            DateTime d;
            // When parsing fails, the previous value is kept, which is default(DateTime) on a
            // fresh object. The value set here has no offset applied, and UpdateTime replaces it
            // when a getter is first read.
            if (DateTime.TryParse(strBeginTime, out d))
            {
                beginTime = d;
            }
            strEndTime = (string)ConfigFileHelper.Parse(node, (int)Attributes.EndTime, string.Empty);
            if (DateTime.TryParse(strEndTime, out d))
            {
                endTime = d;
            }

            strShowBeginTime = (string)ConfigFileHelper.Parse(node, (int)Attributes.ShowBeginTime, string.Empty);
            if (DateTime.TryParse(strShowBeginTime, out d))
            {
                showBeginTime = d;
            }
            strShowEndTime = (string)ConfigFileHelper.Parse(node, (int)Attributes.ShowEndTime, string.Empty);
            if (DateTime.TryParse(strShowEndTime, out d))
            {
                showEndTime = d;
            }
            

            description = (string)ConfigFileHelper.Parse(node, (int)Attributes.Desc, string.Empty);
            // The config stores line breaks as the two characters backslash and n, and they are
            // turned into real newlines here.
            description = description.Replace("\\n", "\n");
            intro = (string)ConfigFileHelper.Parse(node, (int)Attributes.Intro, string.Empty);
            intro = intro.Replace("\\n", "\n");

            string award = (string)ConfigFileHelper.Parse(node, (int)Attributes.Award, string.Empty);
            // SetAwards appends to the existing list, so loading the same object twice makes the
            // awards pile up.
            SetAwards(award);
            // Missing numeric columns fall back to 1 for the condition item, count and jump type,
            // to -1 for version, and to 0 for sort and tag.
            conditionItemID = (int)ConfigFileHelper.Parse(node, (int)Attributes.ConditionItemID, 1);
            conditionCount = (int)ConfigFileHelper.Parse(node, (int)Attributes.Condition, 1);
            buttonJumpType = (ButtonJumpType)ConfigFileHelper.Parse(node, (int)Attributes.ButtonJump, 1);
            mainTitle = (string)ConfigFileHelper.Parse(node, (int)Attributes.Menu, string.Empty);
            version = (int)ConfigFileHelper.Parse(node, (int)Attributes.Version, -1);
            sort = (int)ConfigFileHelper.Parse(node, (int)Attributes.Sort, 0);
            tag = (int)ConfigFileHelper.Parse(node, (int)Attributes.Tag, 0);
        }
        string mAwardStr;
        /// <summary>
        /// Format is "itemID_count_expire" entries joined by '|', e.g. "1001_5_0|1002_1_72" gives
        /// two awards. Entries with fewer than three '_' parts or non-numeric parts are skipped.
        /// </summary>
        internal void SetAwards(string awards)
        {
            mAwardStr = awards;
            // With '|' the string holds several entries. Without it, a single entry is parsed if
            // it contains '_'. An empty string adds nothing.
            if (awards.Contains("|"))
            {
                string[] valueList = awards.Split('|');
                if (valueList != null)
                {
                    for (int i = 0, length = valueList.Length; i < length; i++)
                    {
                        string str = valueList[i];
                        if (str.Contains("_"))
                        {
                            string[] subValueList = str.Split('_');
                            int itemID;
                            int itemCount;
                            int expireTime;
                            // Each entry needs three numeric parts; any extra parts are ignored.
                            // "1001_5_0|1002_1_72" adds (1001,5,0) and (1002,1,72), while "1001_5"
                            // or "a_1_2" adds nothing.
                            if (subValueList.Length >= 3 && int.TryParse(subValueList[0], out itemID) &&
                                int.TryParse(subValueList[1], out itemCount) &&
                                int.TryParse(subValueList[2], out expireTime))
                            {
                                OperatorActivityAward award = new OperatorActivityAward();
                                award.itemID = itemID;
                                award.itemCount = itemCount;
                                // The third part is stored as the award's endTime.
                                award.endTime = expireTime;
                                mAwardList.Add(award);
                            }
                        }
                    }
                }
            }
            else if(awards.Contains("_"))
            {
                string[] subValueList = awards.Split('_');
                int itemID;
                int itemCount;
                int expireTime;
                if (subValueList.Length >= 3 && int.TryParse(subValueList[0], out itemID) &&
                    int.TryParse(subValueList[1], out itemCount) &&
                    int.TryParse(subValueList[2], out expireTime))
                {
                    OperatorActivityAward award = new OperatorActivityAward();
                    award.itemID = itemID;
                    award.itemCount = itemCount;
                    award.endTime = expireTime;
                    mAwardList.Add(award);
                }
            }
        }

        /// <summary>
        /// Set only once all four time strings have parsed.
        /// </summary>
        private bool mIsInit;
        /// <summary>
        /// 更新时间（GUI）
        /// 此方法是为了在没必要的情况下，减少时间转换所产生的资源消耗
        /// </summary>
        private void UpdateTime()
        {
            // Stores the times with no offset applied. This block runs again on every read until
            // all four strings parse.
            if (!mIsInit)
            {
                DateTime time;
                bool isValidTime1 = DateTime.TryParse(strBeginTime, out time);
                if (isValidTime1) { beginTime = time; }
                bool isValidTime2 = DateTime.TryParse(strEndTime, out time);
                if (isValidTime2) { endTime = time; }
                bool isValidTime3 = DateTime.TryParse(strShowBeginTime, out time);
                if(isValidTime3) {showBeginTime = time;}
                bool isValidTime4 = DateTime.TryParse(strShowEndTime, out time);
                if(isValidTime4){showEndTime = time;}
                if(isValidTime1 && isValidTime2 && isValidTime3 && isValidTime4)
                {
                    mIsInit = true;
                }
            }

            // mOffsetTimeZone starts at 0. If the server offset is also 0, the values from the
            // block above stand. Otherwise they are replaced with shifted ones, so a parsed 10:00
            // with an offset of 8 reads as 18:00.
            if(mOffsetTimeZone != ServerTime.offsetTimeZone)
            {
                DateTime time;
                bool isValidTime1 = DateTime.TryParse(strBeginTime, out time);
                if (isValidTime1) { beginTime = GetActivityOffsetTime(time); }
                bool isValidTime2 = DateTime.TryParse(strEndTime, out time);
                if (isValidTime2) { endTime = GetActivityOffsetTime(time); }
                bool isValidTime3 = DateTime.TryParse(strShowBeginTime, out time);
                if (isValidTime3) { showBeginTime = GetActivityOffsetTime(time); }
                bool isValidTime4 = DateTime.TryParse(strShowEndTime, out time);
                if (isValidTime4) { showEndTime = GetActivityOffsetTime(time); }
                if (isValidTime1 && isValidTime2 && isValidTime3 && isValidTime4)
                {
                    // The offset is only recorded when all four strings parse. Otherwise the shift
                    // is recomputed from the strings on every read.
                    mOffsetTimeZone = ServerTime.offsetTimeZone;
                }
            }
        }

        /// <summary>
        /// The offset in hours last applied to the four cached times.
        /// </summary>
        int mOffsetTimeZone;
        /// <summary>
        /// 获取活动时间
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        DateTime GetActivityOffsetTime(DateTime time)
        {
            // A negative offset moves the time earlier.
            return time.AddHours(ServerTime.offsetTimeZone);
        }
    }

}
