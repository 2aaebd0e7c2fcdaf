/*
 * Turns one config XML node into an item id, a minimum and maximum count of random special
 * attributes, and a fixed table that maps attribute types to integer bounds. LoadFromXMLNode reads
 * a max and min field for each attribute type with XMLDataHelper.Parse, which falls back to 0 when
 * a field is absent, and stores them under that type. GetAttrValueRange then reads from that
 * table. SpecialAttributeManager creates one instance per child node that has an ID attribute and
 * keeps it only when LoadFromXMLNode returns true.
 */
using System.Collections.Generic;
using System.Xml;
using xGameData.Charactor;
using xGameUtility.Helper;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.SpecialAttribute
{
    /// <summary>
    /// Per-item config giving how many random special attributes an item may get and the allowed
    /// value range for each attribute type.
    /// </summary>
    public class SpecialAttrData
    {
        /// <summary>
        /// Only LoadFromXMLNode fills this table. Lookups hand back the stored SpecialAttrRange
        /// instance itself, so a caller that edits its fields changes the range every later reader
        /// sees.
        /// </summary>
        private Dictionary<EACTORDATA, SpecialAttrRange> _specialAttrData = new Dictionary<EACTORDATA, SpecialAttrRange>();

        /// <summary>
        /// Until LoadFromXMLNode runs, ItemID and both counts are 0 and the range table is empty.
        /// </summary>
        public SpecialAttrData()
        {
        }

        /// <summary>
        /// Stays 0 until a load sets it. SpecialAttributeManager.GetData matches item ids against
        /// this value.
        /// </summary>
        public int ItemID { get; private set; }

        /// <summary>
        /// Read from Min_Number, and 0 when that field is absent. Nothing checks it against
        /// MaxAttributeCount.
        /// </summary>
        public int MinAttributeCount { get; private set; }

        /// <summary>
        /// Read from Max_Number, and 0 when that field is absent.
        /// </summary>
        public int MaxAttributeCount { get; private set; }


        /// <summary>
        /// Returns null for attribute types not loaded; after a successful load every listed type
        /// has an entry, with 0 used for any missing bound.
        /// </summary>
        public SpecialAttrRange GetAttrValueRange(EACTORDATA attrType)
        {
            // Checking the key first avoids the KeyNotFoundException that the indexer throws for a
            // type that is not in the table.
            if (_specialAttrData.ContainsKey(attrType))
            {
                return _specialAttrData[attrType];
            }
            return null;
        }

       
        //初始化
        public bool LoadFromXMLNode(XmlNode node)
        {
            // A null node fails before any field is touched, so an instance that was loaded
            // earlier keeps its values.
            if (null == node)
            {
                return false;
            }
            // The third argument is the fallback value, so a node without an ID field yields 0
            // here.
            this.ItemID = XMLDataHelper.Parse(node, "ID", 0);
            // An ID of 0 or a missing ID marks the node invalid, and the manager then drops it.
            if (ItemID == 0) return false;
            // Because the ID check returns early, a rejected node never reaches this point, and
            // its counts and range table stay empty.
            MaxAttributeCount = XMLDataHelper.Parse(node, "Max_Number", 0);
            MinAttributeCount = XMLDataHelper.Parse(node, "Min_Number", 0);

            // For example, a node with MAX_HERO_CURR_HP_LIMIT="500" and no MIN field produces an
            // EA_MAX_HP range of 0 to 500.
            var maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_HP_LIMIT", 0);
            var minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_HP_LIMIT", 0);
            // Dictionary.Add throws on a duplicate key, so each attribute type must appear only
            // once in this list, and the same instance must not be loaded twice.
            _specialAttrData.Add(EACTORDATA.EA_MAX_HP, new SpecialAttrRange(){MaxValue = maxValue, MinValue = minValue});

            // The two locals are reused by every block, and each block overwrites both before its
            // Add, so no value carries over from the previous attribute.
            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_MP_LIMIT", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_MP_LIMIT", 0);
            _specialAttrData.Add(EACTORDATA.EA_MAX_MP, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_AD", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_AD", 0);
            _specialAttrData.Add(EACTORDATA.EA_AD_TOTAL, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_ARMOR", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_ARMOR", 0);
            _specialAttrData.Add(EACTORDATA.EA_PHY_DEF, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_AP", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_AP", 0);
            _specialAttrData.Add(EACTORDATA.EA_AP_TOTAL, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_SPELL_BLOCK", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_SPELL_BLOCK", 0);
            _specialAttrData.Add(EACTORDATA.EA_MAG_DEF, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_BASIC_HP_REGEN_ADD", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_BASIC_HP_REGEN_ADD", 0);
            _specialAttrData.Add(EACTORDATA.EA_BASE_HPREGEN, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_BASIC_MP_REGEN_ADD", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_BASIC_MP_REGEN_ADD", 0);
            _specialAttrData.Add(EACTORDATA.EA_BASE_MPREGEN, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_ATK_SPEED", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_ATK_SPEED", 0);
            // Like every entry, attack speed is stored as a whole number, because the fallback
            // passed to Parse is the int 0.
            _specialAttrData.Add(EACTORDATA.EA_ATKSPEED, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_CD", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_CD", 0);
            // The config column here is paired with EA_PHY_ABSORB; keep the column-to-type pairing
            // as written when editing this table.
            _specialAttrData.Add(EACTORDATA.EA_PHY_ABSORB, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_CRI_PRO", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_CRI_PRO", 0);
            _specialAttrData.Add(EACTORDATA.EA_CRIT_RATIO, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_MOVE_SPEED", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_MOVE_SPEED", 0);
            _specialAttrData.Add(EACTORDATA.EA_MOVESPEED, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_CRI_DMG", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_CRI_DMG", 0);
            _specialAttrData.Add(EACTORDATA.EA_CRIT_EFF, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_HEALTH_STEALTH", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_HEALTH_STEALTH", 0);
            // As with the other entries, the config column on the left is the only source for this
            // attribute type, so renaming the column in config without changing it here leaves
            // this range at 0 to 0.
            _specialAttrData.Add(EACTORDATA.EA_MAG_TO_HP, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_SPELL_VAMP", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_SPELL_VAMP", 0);
            _specialAttrData.Add(EACTORDATA.EA_MAG_ABSORB, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_XP_LIMIT", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_XP_LIMIT", 0);
            _specialAttrData.Add(EACTORDATA.EA_MAX_XP, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_XP_TIME_GROW_ADD", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_XP_TIME_GROW_ADD", 0);
            _specialAttrData.Add(EACTORDATA.EA_BASE_XPREGEN, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_TOUGHNESS", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_TOUGHNESS", 0);
            _specialAttrData.Add(EACTORDATA.EA_TOUGHNESS, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_ARMOR_PEN", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_ARMOR_PEN", 0);
            // Flat penetration and penetration ratio are kept as separate attribute types, each
            // with its own pair of columns.
            _specialAttrData.Add(EACTORDATA.EA_PHY_DEF_PIERCE, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_BASIC_ARMOR_PEN_RAT", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_BASIC_ARMOR_PEN_RAT", 0);
            _specialAttrData.Add(EACTORDATA.EA_PHY_DEF_PIERCE_RATIO, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_CURR_MAGIC_PEN", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_CURR_MAGIC_PEN", 0);
            _specialAttrData.Add(EACTORDATA.EA_MAG_DEF_PIERCE, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_BASIC_MAGIC_PEN_RAT", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_BASIC_MAGIC_PEN_RAT", 0);
            _specialAttrData.Add(EACTORDATA.EA_MAG_DEF_PIERCE_RATIO, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_TOTLE_DAMAGE_ADD", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_TOTLE_DAMAGE_ADD", 0);
            // The two damage entries follow the same pairing: the ADD columns fill
            // EA_DAMAGE_ADJUST and the RAT columns fill EA_DAMAGE_RATIO.
            _specialAttrData.Add(EACTORDATA.EA_DAMAGE_ADJUST, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });

            maxValue = XMLDataHelper.Parse(node, "MAX_HERO_TOTLE_DAMAGE_RAT", 0);
            minValue = XMLDataHelper.Parse(node, "MIN_HERO_TOTLE_DAMAGE_RAT", 0);
            _specialAttrData.Add(EACTORDATA.EA_DAMAGE_RATIO, new SpecialAttrRange() { MaxValue = maxValue, MinValue = minValue });


            // Returns true even when every bound parsed as 0. Only a null node or an ID of 0 makes
            // the load fail.
            return true;
        }
    }

    /// <summary>
    /// Bounds as read from config, with no check that MinValue is not greater than MaxValue.
    /// </summary>
    public class SpecialAttrRange
    {
        /// <summary>
        /// Upper bound as read from config, or 0 when the field is missing.
        /// </summary>
        public int MaxValue;
        /// <summary>
        /// Lower bound as read from config, or 0 when the field is missing, so an entry with
        /// neither field is the range 0 to 0.
        /// </summary>
        public int MinValue;
    }
}
