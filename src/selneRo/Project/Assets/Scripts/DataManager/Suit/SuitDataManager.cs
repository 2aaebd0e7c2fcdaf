/*
 * Loads suit definitions from the configs/Suit XML when the singleton is constructed, into a
 * dictionary keyed by suit id. Each SuitData keeps its numbered activation groups in XML order.
 * The two list methods walk the first equipCount groups and pick out attribute bonuses or skill
 * swaps, so what a suit grants depends on how many of its pieces are counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.UIScript;
using xGameData.Charactor;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.DataManager.Suit
{
    public class SuitData
    {
        /// <summary>
        /// Attribute ids from 2001 up to but not including 3000 are accepted as suit bonuses, and
        /// others are skipped.
        /// </summary>
        private const int attributeID_Begin = 2001;
        private const int attributeID_End = 3000;
        
        private List<SuitParam> _dataList = new List<SuitParam>();

        public SuitData()
        {
        }

        public int SuitID { get; private set; }
        public string SuitName { get; private set; }

        /// <summary>
        /// equipCount: 本套装共几件装备
        /// </summary>
        /// <param name="equipCount"></param>
        /// <returns></returns>
        public List<EquipAttribute> GetAttributeList(int equipCount)
        {
            List<EquipAttribute> list = new List<EquipAttribute>();
            // Group i is the (i+1)th XML group. Groups past the end of the list, or of the other
            // type, are skipped rather than replaced. Example: groups [attribute 2005 +30, skill
            // 10 to 11, attribute 2010 +5] with equipCount 2 give one attribute (2005, 30), and
            // the skill list gets 10 to 11.
            for (int i = 0; i < equipCount; i++)
            {
                if (_dataList.Count <= i)
                    continue;

                if (_dataList[i].activeType != ActiveType.ActiveAttribute)
                    continue;

                
                int nAttrIndex = _dataList[i].data1;
                if (nAttrIndex < attributeID_Begin || nAttrIndex >= attributeID_End)
                    continue;

                int nValue = _dataList[i].data2;

                var attr = new EquipAttribute();

                attr.attrType = (CharactorDataDefine.EACTORDATA)nAttrIndex;
                attr.attrValue = nValue;

                list.Add(attr);
            }

            return list;
        }

        /// <summary>
        /// equipCount: 本套装共几件装备
        /// </summary>
        /// <param name="equipCount"></param>
        /// <returns></returns>
        public List<SkillExchangeParam> GetSkillExchangeList(int equipCount)
        {
            List<SkillExchangeParam> list = new List<SkillExchangeParam>();
            for (int i = 0; i < equipCount; i++)
            {
                if (_dataList.Count <= i)
                    continue;

                if (_dataList[i].activeType != ActiveType.ActiveSkill)
                    continue;

                SkillExchangeParam info = new SkillExchangeParam();
                info.oldSkillID = _dataList[i].data1;
                info.newSkillID = _dataList[i].data2;

                // Swaps with a zero or negative id on either side are dropped.
                if (info.oldSkillID <= 0 || info.newSkillID <= 0)
                    continue;

                list.Add(info);
            }

            return list;
        }

        public IList<SuitParam> GetParamList()
        {
            // The read-only wrapper still reflects later changes to the list, and callers can edit
            // the SuitParam objects inside it.
            return _dataList.AsReadOnly();
        }

        public bool LoadFromXML(XmlNode node)
        {
            SuitID = XMLDataHelper.Parse(node, "SuitID", 0);
            // A SuitID that parses to 0 returns false without touching the name or the groups.
            if (SuitID == 0)
                return false;
            SuitName = XMLDataHelper.Parse(node, "SuitName", string.Empty);

            _dataList.Clear();
            // Groups are read while SuitActivationType_1, _2 and so on exist, so numbering must
            // run from 1 without gaps. A gap ends the list.
            for (int i = 1; node.Attributes[string.Format("SuitActivationType_{0}", i)] != null; i++)
            {
                int activeType = XMLDataHelper.Parse(node, string.Format("SuitActivationType_{0}", i), 0);
                int attr = XMLDataHelper.Parse(node, string.Format("SuitAttribute_{0}", i), 0);
                int value = XMLDataHelper.Parse(node, string.Format("SuitAttributeValue_{0}", i), 0);

                SuitParam info = new SuitParam();
                info.activeType = (ActiveType)activeType;
                info.data1 = attr;
                info.data2 = value;

                _dataList.Add(info);
            }

            return true;
        }
    }

    public class SuitParam
    {
        //激活类型
        public ActiveType activeType;

        /// <summary>
        /// For ActiveAttribute groups, data1 is the attribute id and data2 its value. For
        /// ActiveSkill groups, they are the old and new skill ids.
        /// </summary>
        public int data1;
        public int data2;
    }

    public class SkillExchangeParam
    {
        public int oldSkillID;
        public int newSkillID;
    }


    public class SuitDataManager : TSingleton<SuitDataManager>, IDisposable
    {
        private Dictionary<int, SuitData> m_dirDatas = new Dictionary<int, SuitData>();

        public SuitDataManager()
        {
            // Loading runs in the constructor, so the data is ready once the singleton exists. A
            // failed load leaves the dictionary empty.
            Init();
        }

        public bool GetData(int suitID, out SuitData data)
        {
            // On a miss, data is null and the result is false.
            return m_dirDatas.TryGetValue(suitID, out data);
        }

        public void Dispose()
        {
            m_dirDatas.Clear();
        }

        private bool Init()
        {
			System.Xml.XmlNodeList mRootList = AssetFileReader.LoadConfigXmlNodeList("configs/Suit", "xml");
			if (mRootList == null)
            {
                return false;
            }
			// Only the first node of the returned list is treated as the root.
			return _LoadFromXML(mRootList[0]);
		}

        private bool _LoadFromXML(System.Xml.XmlNode rootNode)
        {
            XmlNodeList nodeList = rootNode.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                // Children without a SuitID attribute are skipped.
                if (nodeList[i].Attributes["SuitID"] != null)
                {
                    SuitData data = new SuitData();
                    if (!data.LoadFromXML(nodeList[i]))
                        continue;

                    // Add throws on a repeated SuitID.
                    m_dirDatas.Add(data.SuitID, data);
                }
            }

            return true;
        }
    }
}
