/*
 * Holds the full description of one skill, keyed by SkillID, as a list of attribute rows read from
 * the element's child nodes. Loading looks up the skill model and sets the level count. It then
 * builds one SkillAttrDescData per child element, and each of these reads that many LvN values.
 * After loading, MaxLevel holds the level count of the last row read.
 */
using System.Collections.Generic;
using System.Xml;
using xGameUtility.Helper;

namespace selneRo.DataManager.Others
{
    /// <summary>
    /// 技能全描述数据
    /// </summary>
    public class SkillDescData : XmlData
    {
        #region Fields

        private List<SkillAttrDescData> mAttrDataList = new List<SkillAttrDescData>();
        #endregion

        #region Properties

        public int SkillID { get; private set; }

        public int Add1StringID { get; private set; }

        public int Add2StringID { get; private set; }

        public int MaxLevel { get; private set; }

        public List<SkillAttrDescData> AttrDataList {  get { return mAttrDataList; } }

        protected override string MainKeyName { get { return "SkillID"; } }

        #endregion

        #region Constructors
        public SkillDescData()
        {
        }
        #endregion

        #region Overridden from XmlData
        protected override bool LoadAttributesFromXMLNode(XmlNode node)
        {
            SkillID = XMLDataHelper.Parse(node, "SkillID", 0);
            Add1StringID = XMLDataHelper.Parse(node, "Add1StringID", 0);
            Add2StringID = XMLDataHelper.Parse(node, "Add2StringID", 0);

            var model = xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.SkillDataManager>.GetInstance().GetSkillModel(SkillID);
            if (model != null)
            {
                // The count is 4 whether or not a model is found.
                MaxLevel = 4;
            }
            else
            {
                MaxLevel = 4;
            }

            XmlNodeList attrNodes = node.ChildNodes;
            // Snapshot of the starting count, taken because MaxLevel is overwritten after each
            // row. A row whose Lv3 is empty sets it to 2, any other row sets it to 4, and it stays
            // 4 when there are no attribute rows.
            int levelCount = MaxLevel;

            for (int index = 0; index < attrNodes.Count; index++)
            {
                // A comment node has no attributes and is not an attribute row.
                if (null == attrNodes[index].Attributes)
                {
                    continue;
                }

                SkillAttrDescData attrData = new SkillAttrDescData();

                attrData.LoadFromXML(attrNodes[index], levelCount);
                // Rows are kept in document order.
                mAttrDataList.Add(attrData);

                // Every attribute row is read with the full level count; MaxLevel records
                // how many levels this row produced.
                MaxLevel = attrData.LevelValueList.Count;
            }

            return true;
        }
        #endregion

    }
}
