/*
 * Holds one quest record read from an XML node: ID, name, description, required completion count,
 * type, a hero reward ID and a list of item rewards built from numbered Bonus attributes.
 * LoadFromXMLNode fills the record, and GetRewardList hands out a read-only view of the rewards.
 * Clone makes a copy whose reward list is separate from this one's.
 */
using System.Collections.Generic;
using System.Xml;
using selneRo.Project.Assets.Scripts.DataManager.RewardDataDefine;

namespace selneRo.Project.Assets.Scripts.DataManager.MissionData
{
    /// <summary>
    /// 任务配置数据
    /// </summary>
    public class MissionData
    {
        /// <summary>
        /// Filled only by LoadFromXMLNode and _CopyTo; outside code reaches it through
        /// GetRewardList's read-only wrapper.
        /// </summary>
        List<RewardParam> _rewardList = new List<RewardParam>();

        public int ID
        {
            get;
            private set;
        }
        /// <summary>
        /// 任务名
        /// </summary>
        public string Name
        {
            get;
            private set;
        }
        /// <summary>
        /// 任务进度
        /// </summary>
        public int Percent
        {
            get;
            set;
        }
        /// <summary>
        /// 任务描述
        /// </summary>
        public string Desc
        {
            get;
            private set;
        }
        /// <summary>
        /// 完成任务的次数
        /// </summary>
        public int FinishNeedCount
        {
            get;
            private set;
        }
        /// <summary>
        /// 任务类型
        /// </summary>
        public MissionType Class
        {
            get;
            private set;
        }
        /// <summary>
        /// 奖励武将的型号
        /// </summary>
        public int RewardHeroRoleID
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取奖励列表
        /// </summary>
        /// <returns></returns>
        public IList<RewardParam> GetRewardList()
        {
            // AsReadOnly wraps the live list, so callers cannot add or remove entries, but they do
            // see a later reload.
            return _rewardList.AsReadOnly();
        }

        #region Func
        /// <summary>
        /// 从xml载入
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool LoadFromXMLNode(XmlNode node)
        {
            // Null is the only input that returns false; missing attributes just take their
            // fallback values.
            if (null == node)
            {
                return false;
            }

            ID = xGameUtility.Helper.XMLDataHelper.Parse(node, "ID", 0);

            Name = xGameUtility.Helper.XMLDataHelper.Parse(node, "Name", string.Empty);
            
            Desc = xGameUtility.Helper.XMLDataHelper.Parse(node, "Description", string.Empty);

            FinishNeedCount = xGameUtility.Helper.XMLDataHelper.Parse(node, "FinishedTimes", 0);//完成任务的次数

            // The parsed int is cast to MissionType and back, so any number is accepted, even one
            // with no named enum member.
            int value = (int)(MissionType)xGameUtility.Helper.XMLDataHelper.Parse(node, "Class", 0);
            Class = (MissionType)value;

            RewardHeroRoleID = xGameUtility.Helper.XMLDataHelper.Parse(node, "BonusHeroID", 0);

            // Cleared first so that loading the same instance twice does not duplicate rewards.
            _rewardList.Clear();
            // Reads Bonus1, Bonus2 and so on, and stops at the first missing index. With Bonus1,
            // Bonus2 and Bonus4 present, Bonus4 is never read. An ID of 0 or less is skipped
            // without ending the loop, and a missing BonusCountN gives a count of 0.
            for (int i = 1; null != node.Attributes[string.Format("Bonus{0}", i)]; ++i)
            {
                int itemid = xGameUtility.Helper.XMLDataHelper.Parse(node, string.Format("Bonus{0}", i), 0);

                int itemcount = xGameUtility.Helper.XMLDataHelper.Parse(node, string.Format("BonusCount{0}", i), 0);
                if (0 < itemid)
                {

                    RewardParam reward = new RewardParam()
                    {
                        RewardItemID = itemid,
                        ItemCount = itemcount
                    };
                    _rewardList.Add(reward);
                }
            }

            return true;
        }

        /// <summary>
        /// 克隆数据
        /// </summary>
        /// <returns></returns>
        public MissionData Clone()
        {
            MissionData newdata = new MissionData();
            _CopyTo(newdata);
            return newdata;
        }

        private void _CopyTo(MissionData data)
        {
            data.ID = ID;
            data.Name = Name;
            data.Desc = Desc;
            data.FinishNeedCount = FinishNeedCount;
            data.Class = Class;
            data.RewardHeroRoleID = RewardHeroRoleID;

            data._rewardList.Clear();
            for (int i = 0; i < _rewardList.Count; i++)
            {
                RewardParam reward = new RewardParam();
                reward.RewardItemID = _rewardList[i].RewardItemID;
                reward.ItemCount = _rewardList[i].ItemCount;
                data._rewardList.Add(reward);
            }
        }

        #endregion
    }
}
