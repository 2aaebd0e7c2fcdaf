/*
 * Describes one row of the equipment strengthen table: an absolute level combining quality and
 * strengthen level, its attribute and cost factors, and the total equipment experience required.
 * Values are set only by LoadFromXMLNode and are read-only elsewhere.
 */
using System;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.DataManager.Strengthen
{
    public class StrengthenData
    {
        public StrengthenData()
        {

        }

        /// <summary>
        /// Level 绝对等级[1, 40]
        /// </summary>
        public int Level { private set; get; }

        /// <summary>
        /// Quality 品级[2, 5]
        /// </summary>
        public int Quality { private set; get; }

        /// <summary>
        /// ShowLever ?级别[1, 10]
        /// </summary>
        public int ShowLevel { private set; get; }

        /// <summary>
        /// Attribute 属性加成系数
        /// </summary>
        public int Attribute { private set; get; }

        /// <summary>
        /// Consume 消耗系数
        /// </summary>
        public int Consume { private set; get; }

        /// <summary>
        /// 需要的装备总经验
        /// </summary>
        public int NeedExperience { private set; get; }

        /// <summary>
        /// Returns false only for a null node. Level, Quality, ShowLevel and NeedExperience pass 1
        /// as the fallback to XMLDataHelper.Parse, and the two factors pass 0. NeedExperience is
        /// read from the Experience attribute.
        /// </summary>
        public bool LoadFromXMLNode(System.Xml.XmlNode node)
        {
            if (node == null)
            {
                return false;
            }

            Level = XMLDataHelper.Parse(node, "Level", 1);
            Quality = XMLDataHelper.Parse(node, "Quality", 1);
            ShowLevel = XMLDataHelper.Parse(node, "ShowLevel", 1);
            Attribute = XMLDataHelper.Parse(node, "Attribute", 0);
            Consume = XMLDataHelper.Parse(node, "Consume", 0);
            NeedExperience = XMLDataHelper.Parse(node, "Experience", 1);
            return true;
        }
    }
}
