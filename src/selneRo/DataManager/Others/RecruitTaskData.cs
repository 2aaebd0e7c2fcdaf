/*
 * Holds two kinds of activity sub-task rows. RecruitTaskData has its properties set by other code
 * in the assembly and builds its award list from an encoded string passed to SetAwards. It exposes
 * that list only as a read-only view. EverydayTaskData reads its values by column position from a
 * string array, with the columns given by its Attributes enum. Through stringArray it can turn
 * those values back into a cached array with the same layout.
 */
using System.Collections.Generic;
using xGameUtility.Helper;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.ConfigFile;
using selneRo.GameLogic.GameStrategy;

namespace selneRo.DataManager.Others
{
    /// <summary>
    /// 招兵活动每个子任务数据
    /// </summary>
    public class RecruitTaskData
    {
        #region PublicFeilds

        /// <summary>
        /// 子任务ID
        /// </summary>
        public int ID { get; internal set; }

        /// <summary>
        /// 任务类型【日常、限时、大航海等】
        /// </summary>
        public int taskType { get; internal set; }

        /// <summary>
        /// 活动类型【日常：累计登录有礼、竞技场、赠礼等， 限时：充值等】
        /// </summary>
        public int activityType { get; internal set; }

        /// <summary>
        /// 子任务描述
        /// </summary>
        public string description { get; internal set; }

        /// <summary>
        /// 子任务完成条件总数
        /// </summary>
        public int conditionCount { get; internal set; }

        /// <summary>
        /// 跳转按钮类型
        /// </summary>
        public ButtonJumpType buttonJumpType { get; internal set; }

        /// <summary>
        /// 奖励物品数组
        /// </summary>
        private List<OperatorActivityAward> mAwardList = new List<OperatorActivityAward>();
        private string mAwardStr;
        /// <summary>
        /// Parses entries of the form itemID_itemCount_endTime joined by '|'. For example,
        /// "1001_5_0|1002_1_3600" gives two awards, and a string without '|' is read as a single
        /// entry. Parsed awards are appended to the existing list, so awards from earlier calls
        /// remain.
        /// </summary>
        internal void SetAwards(string awards)
        {
            mAwardStr = awards;
            int itemID;
            int itemCount;
            int endTime;
            // A string with neither '|' nor '_' adds no awards.
            if (awards.Contains("|"))
            {
                string[] awardArray = awards.Split(new char[] { '|' });
                if (awardArray != null)
                {
                    for (int i = 0, _length = awardArray.Length; i < _length; ++i)
                    {
                        string awardItem = awardArray[i];
                        // Pieces without '_' are skipped, such as the empty piece after a trailing
                        // '|'.
                        if (!awardItem.Contains("_"))
                        {
                            continue;
                        }
                        // An entry with fewer than three '_' parts is skipped;
                        // extra parts are ignored.
                        string[] parts = awardItem.Split(new char[] { '_' });
                        // If any of the first three parts is not an integer, the entry is dropped;
                        // "1001_x_0" adds nothing.
                        if (parts.Length >= 3 && int.TryParse(parts[0], out itemID) &&
                            int.TryParse(parts[1], out itemCount) &&
                            int.TryParse(parts[2], out endTime))
                        {
                            OperatorActivityAward award = new OperatorActivityAward();
                            award.itemID = itemID;
                            award.itemCount = itemCount;
                            award.endTime = endTime;
                            mAwardList.Add(award);
                        }
                    }
                }
            }
            else if (awards.Contains("_"))
            {
                string[] parts = awards.Split(new char[] { '_' });
                if (parts.Length >= 3 && int.TryParse(parts[0], out itemID) &&
                    int.TryParse(parts[1], out itemCount) &&
                    int.TryParse(parts[2], out endTime))
                {
                    OperatorActivityAward award = new OperatorActivityAward();
                    award.itemID = itemID;
                    award.itemCount = itemCount;
                    award.endTime = endTime;
                    mAwardList.Add(award);
                }
            }
        }
        /// <summary>
        /// Callers get a read-only wrapper over the live list. Later SetAwards calls show through,
        /// but callers cannot add or remove items.
        /// </summary>
        public IList<OperatorActivityAward> awardList { get { return mAwardList.AsReadOnly(); } }


        /// <summary>
        /// 特定道具ID（限时活动用）
        /// </summary>
        public int conditionItemID { get; internal set; }
        #endregion

    }
    /// <summary>
    /// 日常任务子任务数据
    /// </summary>
    public class EverydayTaskData
    {
        /// <summary>
        /// 任务子项的属性
        /// </summary>
        public enum Attributes
        {
            /// <summary>
            /// 子任务ID
            /// </summary>
            ID,

            /// <summary>
            /// 任务类型【日常、限时、大航海等】
            /// </summary>
            Type,

            /// <summary>
            /// 子任务完成条件总数
            /// </summary>
            Condition,

            /// <summary>
            /// 跳转按钮类型
            /// </summary>
            ButtonJump,

            /// <summary>
            /// 奖励物品数组
            /// </summary>
            Award,

            /// <summary>
            /// 子任务描述
            /// </summary>
            Desc,

            ///最大值
            Max,
        };
        #region PublicFeilds

        /// <summary>
        /// 子任务ID
        /// </summary>
        private string[] mStrings;
        public int ID { get; internal set; }

        /// <summary>
        /// 活动类型【日常：累计登录有礼、竞技场、赠礼等， 限时：充值等】
        /// </summary>
        public int activityType { get; internal set; }

        /// <summary>
        /// 子任务描述
        /// </summary>
        public string description { get; internal set; }

        /// <summary>
        /// 每个子任务活动分值
        /// </summary>
        public int awardScore { get; internal set; }
        
        /// <summary>
        /// 子任务完成条件总数
        /// </summary>
        public int conditionCount { get; internal set; }

        /// <summary>
        /// 跳转按钮类型
        /// </summary>
        public ButtonJumpType buttonJumpType { get; internal set; }
        /// <summary>
        /// Built once from the current properties on the first read and then cached, so later
        /// property changes are not reflected. Slots follow Attributes order, so the array has the
        /// same layout that LoadAttributesFromNode reads.
        /// </summary>
        public string[] stringArray
        {
            get
            {
                if (mStrings == null)
                {
                    // Six slots, one per Attributes value before Max.
                    mStrings = new string[6];
                    mStrings[(int)Attributes.ID] = ID.ToString();
                    mStrings[(int)Attributes.Type] = activityType.ToString();
                    mStrings[(int)Attributes.Condition] = conditionCount.ToString();
                    mStrings[(int)Attributes.ButtonJump] = ((int)buttonJumpType).ToString();
                    mStrings[(int)Attributes.Award] = awardScore.ToString();
                    // Newlines are turned back into the literal backslash-n escape, undoing the
                    // conversion done on load.
                    mStrings[(int)Attributes.Desc] = description.Replace("\n", "\\n");
                }
                return mStrings;
            }
        }
        #endregion

        #region PublicMethods
        /// <summary>
        /// Each property is read from the column at its Attributes index. Condition and ButtonJump
        /// fall back to 1, and the others fall back to 0 or an empty string.
        /// </summary>
        public void LoadAttributesFromNode(string[] node)
        {
            // A null row leaves every property as it was.
            if (null == node)
            {
                return;
            }

            ID = (int)ConfigFileHelper.Parse(node, (int)Attributes.ID, 0);
            activityType = (int)ConfigFileHelper.Parse(node, (int)Attributes.Type, 0);
            conditionCount = (int)ConfigFileHelper.Parse(node, (int)Attributes.Condition, 1);
            buttonJumpType = (ButtonJumpType)ConfigFileHelper.Parse(node, (int)Attributes.ButtonJump, 1);
            awardScore = (int)ConfigFileHelper.Parse(node, (int)Attributes.Award, 0);
            description = (string)ConfigFileHelper.Parse(node, (int)Attributes.Desc, string.Empty);

            // The config stores line breaks as the two characters backslash and n, and they become
            // real newlines here.
            description = description.Replace("\\n","\n");
        }
        #endregion

    }
}
