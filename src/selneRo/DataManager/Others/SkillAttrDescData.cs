/*
 * Holds one attribute row of a skill description: its string ID, two extra strings and one value
 * per skill level. LoadFromXML fills the per-level list from the attributes Lv1, Lv2 and so on, up
 * to the level count it is given. GetLevelValue reads that list back by 1-based level.
 */
using System.Collections.Generic;

using System.Xml;
using xGameUtility.Helper;

namespace selneRo.DataManager.Others
{
    /// <summary>
    /// 技能全描述的属性数据
    /// </summary>
    public class SkillAttrDescData
    {
        #region Fields
        private List<string> mLevelValueList = new List<string>();
        #endregion

        #region Properties

        public int AttrStringID { get; private set; }

        public string Add1 { get; private set; }

        public string Add2 { get; private set; }

        public List<string> LevelValueList { get { return mLevelValueList; } }

        #endregion
        #region Constructors
        public SkillAttrDescData()
        {
        }

        #endregion
        public void LoadFromXML(XmlNode node, int maxLevel)
        {
            AttrStringID = XMLDataHelper.Parse(node, "AttrStringID", 0);

            // Cleared so that a reload does not append to values from an earlier load.
            mLevelValueList.Clear();
            // A Lv3 attribute that exists but is empty caps the row at two levels, whatever
            // maxLevel was passed. A missing Lv3 attribute does not cap the row.
            if (node.Attributes["Lv3"] != null && node.Attributes["Lv3"].Value == string.Empty)
            {
                maxLevel = 2;
            }
            for (int index = 1; index <= maxLevel; index++)
            {
                string strConstName = "Lv" + index;

                string strValue = string.Empty;

                // A missing LvN attribute still adds an empty string, so the list holds exactly
                // one entry per level counted.
                if (node.Attributes[strConstName] != null)
                {
                    strValue = XMLDataHelper.Parse(node, strConstName, string.Empty);
                }
                mLevelValueList.Add(strValue);
            }

            Add1 = XMLDataHelper.Parse(node, "Add1", string.Empty);
            Add2 = XMLDataHelper.Parse(node, "Add2", string.Empty);
        }

        public string GetLevelValue(int level)
        {
            // Levels are 1-based, so level 1 reads index 0. Level 0, or any level past the end of
            // the list, gives an empty string.
            int index = level - 1;
            if (index >= 0 && mLevelValueList.Count > index)
            {
                return mLevelValueList[index];
            }
            return string.Empty;
        }
    }
}
