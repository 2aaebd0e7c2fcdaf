/*
 * Loads rank levels from the "PlayerHeroRankData" XML config once, when the singleton is built.
 * Each row has a level and an inclusive score range. Scores are mapped to a level by scanning the
 * rows in file order, and MaxLv caches the level of the last row. Dispose empties the rows.
 */
using System.Collections.Generic;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.DataManager.Item
{
    public class PlayerHeroRankManager : TSingleton<PlayerHeroRankManager>,System.IDisposable
    {
        private List<PlayerHeroRankData> rankList = new List<PlayerHeroRankData>();

        /// <summary>
        /// 读表
        /// </summary>
        public PlayerHeroRankManager()
        {
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            // If the config cannot be loaded, the method returns false and the list stays empty,
            // so every later lookup returns 0.
            System.Xml.XmlNodeList xmlNodeList = AssetFileReader.LoadConfigXmlNodeList(string.Format("configs/{0}", "PlayerHeroRankData"), "xml");
            if (xmlNodeList == null)
            {
                return false;
            }
            // Only the children of the first node are read, and each child becomes one row.
            // Missing attributes fall back to the 0 passed as the default.
            System.Xml.XmlNodeList node = xmlNodeList[0].ChildNodes;
            for (int j = 0; j < node.Count; j++)
            {
                PlayerHeroRankData data = new PlayerHeroRankData();
                data.lv= XMLDataHelper.Parse(node[j], "Lv", 0);
                data.bottomValue = XMLDataHelper.Parse(node[j], "RankBottom", 0);
                data.topValue = XMLDataHelper.Parse(node[j], "RankTop", 0);
                // Rows are appended, so calling Init again without Dispose adds every row a second
                // time.
                rankList.Add(data);
            }
            return true;
        }
        
        /// <summary>
        /// 获取区间段分数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int GetPlayerHeroRankLvByValue(int value)
        {
            // The first row whose inclusive range holds the value wins. With rows [0,99]→1 and
            // [100,199]→2, the value 100 gives 2 and the value 250 gives 0.
            for (int j = rankList.Count, i = 0; i < j; i++)
            {
                if (value >= rankList[i].bottomValue && value <= rankList[i].topValue)
                {
                    return rankList[i].lv;
                }
            }
            return 0;
        }

        int maxLv = 0;
        /// <summary>
        /// 获取最大分数阶
        /// </summary>
        public int MaxLv
        {
            get 
            {
                // Zero means "not cached yet", so a last level of 0 is read again on every call.
                if (maxLv != 0)
                    return maxLv;
                else
                {
                    // This needs at least one loaded row. It is the maximum only if the table
                    // lists levels in ascending order.
                    maxLv = rankList[rankList.Count - 1].lv;
                    return maxLv;
                }
            }
        }

        #region IDisposable Member

        public void Dispose()
        {
            rankList.Clear();
        }

        #endregion
    }

    /// <summary>
    /// One config row: a level and the inclusive bounds of its score range.
    /// </summary>
    public class PlayerHeroRankData
    {
        public int lv;
        public int bottomValue;
        public int topValue;
    }
   
}
