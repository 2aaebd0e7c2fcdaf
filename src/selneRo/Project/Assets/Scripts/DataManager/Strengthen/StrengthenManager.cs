/*
 * Singleton that loads the equipment strengthen table from configs/Strengthen and the item upgrade
 * chains from configs/StrengCom. It answers lookups by absolute level, by quality plus strengthen
 * level, and by accumulated experience. The absolute level is (quality - 2) * 10 +
 * strengthenLevel, so qualities 2 to 5 with strengthen levels 1 to 10 map onto 1 to 40, the
 * maximum. Rows are kept in file order, which GetDataByExp walks, and m_bInit makes Init return
 * early once a table has been read.
 */
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using xGameUtility;
using xGameUtility.Helper;
using System.Xml;
using System;
using selneRo.Generic.Assets.Scripts.Utility;

namespace selneRo.Project.Assets.Scripts.DataManager.Strengthen
{
    public class StrengthenManager : TSingleton<StrengthenManager>, IDisposable
    {
        public StrengthenManager()
        {
            Init();
        }

        public bool Init()
        {
            if (m_bInit)
            {
                return true;
            }

            // Only the first node of each loaded list is used, as the root whose children are the
            // rows.
            var pXmlNode = AssetFileReader.LoadConfigXmlNodeList("configs/Strengthen", "xml");
            if (pXmlNode == null)
            {
                return false;
            }
            // m_bInit is set here, so if the StrengCom load below fails, later Init calls still
            // return true without retrying it.
            this._LoadFromXML(pXmlNode[0]);

            pXmlNode = AssetFileReader.LoadConfigXmlNodeList("configs/StrengCom", "xml");
            if (pXmlNode == null)
            {
                return false;
            }
            return _LoadFromXMLCom(pXmlNode[0]);
        }

        /// <summary>
        /// Linear search that returns null when no row has that Level.
        /// </summary>
        public StrengthenData GetData(int absoluteLevel)
        {
            return m_listData.Find((data) => 
            {
                return data.Level == absoluteLevel;
            });
        }

        /// <summary>
        /// 获取当前装备强化等级
        /// </summary>
        /// <param name="strengthenLevel">装备强化等级[0, 10]</param>
        /// <param name="quality">装备品级[2, 5]</param>
        /// <returns></returns>
        public StrengthenData GetData(int strengthenLevel, int quality)
        {
            if (quality < 2 || quality > 5)
            {
                return null;
            }

            // Strengthen level 0 is rejected here, so an unstrengthened item gets null.
            if (strengthenLevel <= 0 || strengthenLevel > 10)
            {
                return null;
            }

            // Quality 3 at strengthen level 4 gives (3 - 2) * 10 + 4 = 14.
            int absoulteLevel = (quality - 2) * 10 + strengthenLevel;
            return this.GetData(absoulteLevel);
        }

        /// <summary>
        /// 获得当前装备强化等级的下一个强化等级
        /// </summary>
        /// <param name="strengthenLevel">当前装备强化等级[0, 10]</param>
        /// <param name="quality">装备品级[2, 5]</param>
        /// <returns></returns>
        public StrengthenData GetNextLevelData(int strengthenLevel, int quality)
        {
            if (quality < 2 || quality > 5)
            {
                return null;
            }

            if (strengthenLevel < 0 || strengthenLevel > 10)
            {
                return null;
            }

            // The next row is the current absolute level + 1. Quality 2 level 10 moves on to row
            // 11, the first row of quality 3, while quality 5 level 10 would be 41, past the
            // maximum, so null is returned.
            if (strengthenLevel > 0)
            {
                int curAbsoulteLevel = (quality - 2) * 10 + strengthenLevel;
                int nextAboulteLevel = curAbsoulteLevel + 1;

                if (nextAboulteLevel > maxAbsoluteLevel)
                {
                    //已经是最大等级了
                    return null;
                }

                return GetData(nextAboulteLevel);
            }
            else if (strengthenLevel == 0)
            {
                // An unstrengthened item's next level is strengthen level 1 of the same quality.
                return GetData(1, quality);
            }

            return null;
        }

        /// <summary>
        /// 提升到下一个强化等级需要的经验
        /// </summary>
        /// <param name="strengthenLevel"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        public int GetCurrentNeedExp(int strengthenLevel, int quality)
        {
            if (quality < 2 || quality > 5)
            {
                return -1;
            }

            if (strengthenLevel < 0 || strengthenLevel > 10)
            {
                return -1;
            }

            if (strengthenLevel > 0)
            {
                int curAbsoluteLevel = (quality - 2) * 10 + strengthenLevel;
                // At the top level the lookup stays on row 40 instead of going past it. Quality 5
                // level 10 therefore returns row 40's NeedExperience rather than -1.
                int nextAboulteLevel = curAbsoluteLevel >= maxAbsoluteLevel ? maxAbsoluteLevel : curAbsoluteLevel + 1;
                StrengthenData data = GetData(nextAboulteLevel);
                if (data != null)
                {
                    return data.NeedExperience;
                }
            }
            else if (strengthenLevel == 0)
            {
                StrengthenData data = GetData(1, quality);
                if (data != null)
                {
                    return data.NeedExperience;
                }
            }

            // -1 stands for invalid input or a missing row.
            return -1;
        }

        public int GetPropConvertExp(AbstractProp prop)
        {
            if (prop == null)
            {
                return -1;
            }

            if (prop.StrengthenLevel < 0 || prop.StrengthenLevel > 10)
            {
                return -1;
            }

            // Conversion experience scales with strengthen level. BaseConvertExp 50 at level 2
            // gives 50 * 3 = 150, and level 0 gives 50.
            return prop.BaseConvertExp * (prop.StrengthenLevel + 1);
        }

        /// <summary>
        /// 获得绝对强化等级
        /// </summary>
        /// <param name="strengthenLevel"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        public int GetAbsoluteLevel(int strengthenLevel, int quality)
        {
            if (quality < 2 || quality > 5)
            {
                return -1;
            }

            if (strengthenLevel <= 0 || strengthenLevel > 10)
            {
                return -1;
            }

            int absoulteLevel = (quality - 2) * 10 + strengthenLevel;
            return absoulteLevel;
        }

        /// <summary>
        /// Only qualities 2 and 3 advance. Quality 2 matches itemID against Level1ID and returns
        /// Level2ID, and quality 3 matches Level2ID and returns Level3ID. The first matching chain
        /// wins, and any other quality or no match gives -1.
        /// </summary>
        public int GetNextItemID(int itemID, int quality)
        {
            for(int i = 0; i < m_listComData.Count; i++)
            {
                if (quality == 2)
                {
                    if (m_listComData[i].Level1ID == itemID)
                    {
                        return m_listComData[i].Level2ID;
                    }
                }
                else if (quality == 3)
                {
                    if (m_listComData[i].Level2ID == itemID)
                    {
                        return m_listComData[i].Level3ID;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the row before the first one whose NeedExperience exceeds exp, or the first row
        /// if even that one exceeds it, or null if none does. With rows needing 100, 300 and 600
        /// and exp 350, the first row over is 600, so the 300 row is returned.
        /// </summary>
        public StrengthenData GetDataByExp(int exp)
        {
            for (int i = 0; i < m_listData.Count; i++)
            {
                if (m_listData[i].NeedExperience > exp)
                {
                    if ( i >= 1 )
                    {
                        return m_listData[i - 1];
                    }
                    else
                    {
                        return m_listData[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only table rows are cleared. m_bInit stays true, so Init will not reload them, and the
        /// chains in m_listComData are kept.
        /// </summary>
        public void Dispose()
        {
            this.m_listData.Clear();
        }

        /// <summary>
        /// 从XML文档中读取配置
        /// </summary>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        private bool _LoadFromXML(XmlNode rootNode)
        {
            m_listData.Clear();
            XmlNodeList nodeList = rootNode.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                // Only children carrying a Level attribute become rows.
                if (nodeList[i].Attributes["Level"] != null)
                {
                    StrengthenData data = new StrengthenData();
                    if (!data.LoadFromXMLNode(nodeList[i]))
                    {
                        continue;
                    }
                    this.m_listData.Add(data);
                }
            }

            this.m_bInit = true;
            return true;
        }

        private bool _LoadFromXMLCom(XmlNode rootNode)
        {
            m_listComData.Clear();
            XmlNodeList nodeList = rootNode.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                // Only children carrying a Level_1 attribute become chains.
                if (nodeList[i].Attributes["Level_1"] != null)
                {
                    StrengthenComData data = new StrengthenComData();
                    if (!data.LoadFromXMLNode(nodeList[i]))
                    {
                        continue;
                    }
                    this.m_listComData.Add(data);
                }
            }

            this.m_bInit = true;
            return true;
        }

        /// <summary>
        /// 最高的绝对等级
        /// </summary>
        private const int maxAbsoluteLevel = 40;

        /// <summary>
        /// Set by either loader and checked only at the start of Init.
        /// </summary>
        private bool m_bInit = false;
        List<StrengthenData> m_listData = new List<StrengthenData>();
        List<StrengthenComData> m_listComData = new List<StrengthenComData>();
    }
}
