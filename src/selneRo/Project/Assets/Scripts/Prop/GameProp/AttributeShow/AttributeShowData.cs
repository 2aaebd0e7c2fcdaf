/*
 * Holds one attribute display entry read from an XML node: the attribute ID, its modify type, a
 * percent flag, name text and an icon. The setters are private, so LoadFromXMLNode is the only way
 * to fill it.
 */
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameEngine.DataComponet;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow
{
    public class AttributeShowData
    {
        public int AttributeID
        {
            get;
            private set;
        }
        public AttributeModifierData.MODIFIER_MODIFY_TYPE AttrModifyType
        {
            get;
            private set;
        }
        public bool IsPrecent
        {
            get;
            private set;
        }
        public string ChineseName
        {
            get;
            private set;
        }
        public string Icon
        {
            get;
            private set;
        }

        public bool LoadFromXMLNode(XmlNode node)
        {
            if (null == node)
            {
                return false;
            }
            // A missing or zero AttributeID rejects the node. The ID is still stored as 0, and the
            // other properties keep their earlier values.
            AttributeID = XMLDataHelper.Parse(node, "AttributeID", 0);
            if (0 == AttributeID)
            {
                return false;
            }
            AttrModifyType = (AttributeModifierData.MODIFIER_MODIFY_TYPE)XMLDataHelper.Parse(node, "AttrRoleType", 0);
            // Only a Percent value of exactly 1 counts as true; 0, 2 or a missing field all give
            // false.
            IsPrecent = (XMLDataHelper.Parse(node, "Percent", 0) == 1);
            ChineseName = XMLDataHelper.Parse(node, "Chinese", string.Empty);
            Icon = XMLDataHelper.Parse(node, "Icon", string.Empty);
            return true;
        }
    }
}
