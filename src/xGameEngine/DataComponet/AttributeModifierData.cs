using System.Xml;
using xGameUtility.Helper;

namespace xGameEngine.DataComponet
{
    /// <summary>
    /// One row of configs/AttributeModifier: what it changes (an attribute or a skill effect), by
    /// which rule and by how much.
    /// </summary>
    public class AttributeModifierData
    {
        /// <summary>
        /// What a modifier acts on; ModifyTypeValue is an attribute id for ATTRIBUTE and a skill
        /// effect id for EFFECT.
        /// </summary>
        public enum MODIFIER_BASICEFFECT_TYPE
        {
            ATTRIBUTE = 1,
            EFFECT = 2,
            MBET_CHANGEBATTLEEFFECT_2 = 3,

            CHARACTOR_ATTRIBULE = ATTRIBUTE,
            EME_Attribute = ATTRIBUTE,
            MODIFIER_BASICEFFECT_ATTR = ATTRIBUTE,
            CHARACTOR_SKILLID = EFFECT,
            EME_SKILL_EFFECT = EFFECT,
        }

        /// <summary>
        /// How EffectTypeValue changes the attribute: added as it is, as a percent of the base
        /// value, as a ten-thousandth of the base value, or as a percent of a reference value.
        /// </summary>
        public enum MODIFIER_MODIFY_TYPE
        {
            ADDVALUE = 1,
            PERCENT_BASE = 2,
            TEN_BASE = 3,
            BONUS_RATIO = 4,

            ADDITIVE = ADDVALUE,
            ATTR_VALUE = ADDVALUE,
            EMM_VALUE = ADDVALUE,
            MODIFIER_MODIFY_TYPE_VALUE = ADDVALUE,
            MODIFIER_MODIFY_TYPE_I = ADDVALUE,
            EMM_PRECENT = PERCENT_BASE,
            ModefyType_AddPersent = PERCENT_BASE,
        }

        /// <summary>
        /// The modify type as the item screens show it: a plain value or a percent.
        /// </summary>
        public enum MODIFIER_TYPE
        {
            MODIFIER_TYPE_I = (int)MODIFIER_MODIFY_TYPE.ADDVALUE,
            MODIFIER_TYPE_II = (int)MODIFIER_MODIFY_TYPE.PERCENT_BASE,
        }

        public int ID { get; private set; }

        public MODIFIER_BASICEFFECT_TYPE EffectType { get; private set; }

        public float EffectTypeValue { get; private set; }

        public MODIFIER_MODIFY_TYPE ModifyType { get; private set; }

        public int ModifyTypeValue { get; private set; }

        /// <summary>
        /// Reads the attributes ID, EffectType, EffectTypeValue, ModifyType and ModifyTypeValue;
        /// false when ID is missing or not a number.
        /// </summary>
        public bool LoadFromXMLNode(XmlNode node)
        {
            int id;
            if (!int.TryParse(XMLDataHelper.Parse<string>(node, "ID", null), out id))
            {
                return false;
            }
            ID = id;
            EffectType = (MODIFIER_BASICEFFECT_TYPE)XMLDataHelper.Parse(node, "EffectType", 0);
            EffectTypeValue = XMLDataHelper.Parse(node, "EffectTypeValue", 0f);
            ModifyType = (MODIFIER_MODIFY_TYPE)XMLDataHelper.Parse(node, "ModifyType", 0);
            ModifyTypeValue = XMLDataHelper.Parse(node, "ModifyTypeValue", 0);
            return true;
        }
    }
}
