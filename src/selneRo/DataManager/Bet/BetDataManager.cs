/*
 * Holds bet records from configs/BetConfig and finds them by ID. _Init treats the first node of
 * the file as the root and turns each child with a nonzero ID into a BetData, appending in file
 * order. The constructor itself loads nothing; the list is filled only by _Init.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Generic.Assets.Scripts.Utility;

namespace selneRo.DataManager.Bet
{
    public class BetData
    {
        public BetData()
        { }

        public int ID
        { get; private set; }

        public int ConsumeCoin
        { get; private set; }

        public int ConsumeDiamond
        { get; private set; }

        public int RewardCoin
        { get; private set; }

        public int RewardDiamond
        { get; private set; }

        public int BattleRewardVigour
        { get; private set; }

        public int BattleRewardCoin
        { get; private set; }

        public int BattleType
        { get; private set; }

        /// <summary>
        /// Unlike the other values, ShowIndex can still be changed by callers after loading.
        /// </summary>
        public int ShowIndex { get; set; }

        /// <summary>
        /// Read Data From XmlNode.
        ///  "ID" "ConsumeCoin" "ConsumeDiamnod" "RewardCoin" "RewardDiamond" "BattleRewardVigour" "BattleRewardCoin" "BattleType" "ShowIndex"
        /// </summary>
        /// <param name="node"></param>
        internal void LoadFromXMLNode(XmlNode node)
        {
            // A null node leaves every value at its default of 0.
            if (node == null)
            {
                return;
            }
            this.ID = XMLDataHelper.Parse(node, "ID", 0);
            this.ConsumeCoin = XMLDataHelper.Parse(node, "ConsumeCoin", 0);
            // ConsumeDiamond comes from the attribute spelled ConsumeDiamnod; a config using any
            // other spelling gives 0.
            this.ConsumeDiamond = XMLDataHelper.Parse(node, "ConsumeDiamnod", 0);
            this.RewardCoin = XMLDataHelper.Parse(node, "RewardCoin", 0);
            this.RewardDiamond = XMLDataHelper.Parse(node, "RewardDiamond", 0);
            this.BattleRewardVigour = XMLDataHelper.Parse(node, "BattleRewardVigour", 0);
            this.BattleRewardCoin = XMLDataHelper.Parse(node, "BattleRewardCoin", 0);
            this.BattleType = XMLDataHelper.Parse(node, "BattleType", 0);
            this.ShowIndex = XMLDataHelper.Parse(node, "ShowIndex", 0);
        }
    }

    public class BetDataManager : TSingleton<BetDataManager>, IDisposable
    {
        private List<BetData> m_listDatas = new List<BetData>();

        public BetDataManager()
        { }

        public void Dispose()
        {
            m_listDatas.Clear();
        }

        /// <summary>
        /// Returns the first match in load order, or null.
        /// </summary>
        public BetData GetDataByID(int ID)
        {
            return m_listDatas.Find(data => data.ID == ID);
        }

        private void _Init()
        {
            XmlNodeList nodelist = AssetFileReader.LoadConfigXmlNodeList("configs/BetConfig", "xml");
            if (nodelist == null)
            {
                return;
            }
            XmlNodeList childs = nodelist[0].ChildNodes;
            for (int i = 0; i < childs.Count; ++i)
            {
                // Records whose ID is missing or 0 are skipped before a BetData is built, so no
                // entry with ID 0 reaches the list.
                int ID = XMLDataHelper.Parse(childs[i], "ID", 0);
                if (ID != 0)
                {
                    BetData tempData = new BetData();
                    tempData.LoadFromXMLNode(childs[i]);
                    m_listDatas.Add(tempData);
                }
            }
        }
    }
}
