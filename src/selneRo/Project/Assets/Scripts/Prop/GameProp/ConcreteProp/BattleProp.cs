/*
 * Describes one item template loaded from the item table, with two loaders that fill the same
 * AbstractProp fields. One reads attributes of the current element of an XmlReader; the other
 * reads an XmlNode through XMLDataHelper with defaults. Both split a '|' list of attribute
 * modifier IDs into m_listAttriubteModifier and parse a suit string into suitList. The equip and
 * use hooks here do nothing or return false, and subclasses created by BattlePropManager override
 * them. Clone and CopyTempletDataTo copy template data through _Assign, which subclasses reuse in
 * their own Clone.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp
{
    public class BattleProp : AbstractProp
    {
        /// <summary>
        /// Attribute modifier IDs, which subclasses look up in AttributeModifierDataMgr when
        /// equipping. Loading appends without clearing, so only _Assign resets this list.
        /// </summary>
        protected List<int> m_listAttriubteModifier = new List<int>();

        public BattleProp()
        {
        }

        #region XMLReader
        /// <summary>
        /// Reads the element the reader is on without moving it. Convert.ToInt32 turns a missing
        /// attribute into 0, so unlike LoadFromXMLNode there are no non-zero defaults here:
        /// MaxStack and Quality come out 0. Name and Description are left empty for the manager to
        /// fill from its string table.
        /// </summary>
        public bool LoadFromXMLReader(XmlReader xmlr)
        {
            if (null == xmlr)
            {
                return false;
            }
            ID = Convert.ToInt32(xmlr["ID"]);
            // An ID of 0, including a missing ID, rejects the record before the remaining fields
            // are read.
            if (0 == ID)
            {
                return false;
            }
            SubClass = Convert.ToInt32(xmlr["Class"]);

            int ClassTypeInt = Convert.ToInt32(xmlr["ClassType"]);
            ClassType = (PropClassType)ClassTypeInt;
            Name = string.Empty;
            Description = string.Empty;
            SellMoney = Convert.ToInt32(xmlr["ShowMoney"]);
            Quality = Convert.ToInt32(xmlr["Quality"]);

            BaseConvertExp = Convert.ToInt32(xmlr["Experience"]);

            Icon = xmlr["Icon"];
            MaxCount = Convert.ToInt32(xmlr["MaxStack"]);
            MaxSell = Convert.ToInt32(xmlr["MaxSell"]);

            ConsumeItemID = Convert.ToInt32(xmlr["UseStackID"]);

            TimeLimitedType = Convert.ToInt32(xmlr["TimeLimitedType"]);
            DependencyType = (PROP_DependencyType)Convert.ToInt32(xmlr["DependencyType"]);
            DependencyID = Convert.ToInt32(xmlr["DependencyID"]);
            ItemsetID = Convert.ToInt32(xmlr["Itemset"]);
            TimeLimited = 0;

            string attrmodifierstring = xmlr["AttrbuteModifier"];
            string[] modifierlist = attrmodifierstring.Split('|');

            SpellLevel = Convert.ToInt32(xmlr["SpellLevel"]);

            DurationLimited = Convert.ToInt32(xmlr["DurationLimited"]);

            UserHero = Convert.ToInt32(xmlr["UserHero"]);

            AttrModifierSkill = Convert.ToInt32(xmlr["AttrModifierSkill"]);
            strMdl = xmlr["Model"];

            SoundId = Convert.ToInt32(xmlr["SoundId"]);
            string suitStr = xmlr["Suit"];
            DealSuitString(suitStr);

            // Empty parts from leading, trailing or doubled '|' are skipped, so "101||205|" yields
            // 101 and 205. A part that isn't an integer ends the load with false. Any IDs parsed
            // before it, and every field above, stay set.
            for (int j = 0; j < modifierlist.Length; ++j)
            {
                try
                {
                    if (modifierlist[j] != string.Empty)
                    {
                        m_listAttriubteModifier.Add(int.Parse(modifierlist[j]));
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region FromXMLNode
        /// <summary>
        /// Reads the same fields as LoadFromXMLReader, but missing values get defaults: ClassType
        /// 1, Quality 1, MaxStack 1, MaxSell 999, and 0 or empty for the rest. Name and Description
        /// come straight from the node.
        /// </summary>
        public override bool LoadFromXMLNode(XmlNode root)
        {
            if (null == root)
            {
                return false;
            }
            ID = XMLDataHelper.Parse(root, "ID", 0);
            if (0 == ID)
            {
                return false;
            }
            SubClass = XMLDataHelper.Parse(root, "Class", 0);

            int ClassTypeInt = XMLDataHelper.Parse(root, "ClassType", 1);
            ClassType = (PropClassType)ClassTypeInt;
            Name = XMLDataHelper.Parse(root, "Name", string.Empty);
            Description = XMLDataHelper.Parse(root, "Description", string.Empty);
            SellMoney = XMLDataHelper.Parse(root, "ShowMoney", 0);
            Quality = XMLDataHelper.Parse(root, "Quality", 1);

            BaseConvertExp = XMLDataHelper.Parse(root, "Experience", 0);

            Icon = XMLDataHelper.Parse(root, "Icon", string.Empty);
            MaxCount = XMLDataHelper.Parse(root, "MaxStack", 1);
            MaxSell = XMLDataHelper.Parse(root, "MaxSell", 999);

            ConsumeItemID = XMLDataHelper.Parse(root, "UseStackID", 0);

            TimeLimitedType = XMLDataHelper.Parse(root, "TimeLimitedType", 0);
            DependencyType = (PROP_DependencyType)XMLDataHelper.Parse(root, "DependencyType", 0);
            DependencyID = XMLDataHelper.Parse(root, "DependencyID", 0);
            ItemsetID = XMLDataHelper.Parse(root, "Itemset", 0);
            TimeLimited = 0;

            string attrmodifierstring = XMLDataHelper.Parse(root, "AttrbuteModifier", string.Empty);
            string[] modifierlist = attrmodifierstring.Split('|');
            SpellLevel = XMLDataHelper.Parse(root, "SpellLevel", 0);
            DurationLimited = XMLDataHelper.Parse(root, "DurationLimited", 0);
            UserHero = XMLDataHelper.Parse(root, "UserHero", 0);
            strMdl = XMLDataHelper.Parse(root, "Model", string.Empty);

            SoundId = XMLDataHelper.Parse(root, "SoundId", 0);
            string suitStr = XMLDataHelper.Parse(root, "Suit", string.Empty);
            DealSuitString(suitStr);

            for (int j = 0; j < modifierlist.Length; ++j)
            {
                try
                {
                    if (modifierlist[j] != string.Empty)
                    {
                        m_listAttriubteModifier.Add(int.Parse(modifierlist[j]));
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// The base template can't be equipped or used. These hooks are overridden where needed,
        /// for example by EquipableBattleProp.
        /// </summary>
        public override bool Equip(object context, object param)
        {
            return false;
        }

        public override void UpdateSkilleffect(object context, object param)
        {

        }

        public override void UnEquip()
        {

        }

        public override bool Use(object context, object param)
        {
            return false;
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Subclasses override Clone to construct their own type before calling _Assign, so a copy
        /// keeps its runtime type.
        /// </summary>
        public override AbstractProp Clone()
        {
            BattleProp prop = new BattleProp();
            _Assign(prop);
            return prop;
        }
        /// <summary>
        /// Returns false for a null target or a target that already has this ID; otherwise it
        /// overwrites the target's template fields.
        /// </summary>
        public bool CopyTempletDataTo(BattleProp prop)
        {
            if (null == prop || prop.ID == ID)
            {
                return false;
            }

            _Assign(prop);
            return true;
        }


        /// <summary>
        /// Returns a read-only wrapper over the live list, so callers see later changes but can't
        /// add or remove IDs.
        /// </summary>
        public IList<int> Modifiers()
        {
            return this.m_listAttriubteModifier.AsReadOnly();
        }

        /// <summary>
        /// Copies field by field into targetProp and replaces its modifier list with a copy of this
        /// one. Fields not listed here, such as the model, sound, suit list, DurationLimited and
        /// UserHero, keep the target's own values.
        /// </summary>
        protected void _Assign(BattleProp targetProp)
        {
            targetProp.ID = ID;
            targetProp.ClassType = ClassType;
            targetProp.SubClass = SubClass;
            targetProp.Name = Name;
            targetProp.Description = Description;
            targetProp.SellMoney = SellMoney;
            targetProp.Quality = Quality;
            targetProp.BaseConvertExp = BaseConvertExp;
            targetProp.Icon = Icon;
            targetProp.MaxCount = MaxCount;
            targetProp.MaxSell = MaxSell;
            targetProp.ConsumeItemID = ConsumeItemID;
            targetProp.TimeLimitedType = TimeLimitedType;
            targetProp.TimeLimited = TimeLimited;
            targetProp.DependencyID = DependencyID;
            targetProp.DependencyType = DependencyType;
            targetProp.ItemsetID = ItemsetID;
            targetProp.m_listAttriubteModifier.Clear();
            targetProp.SpellLevel = SpellLevel;

            targetProp.InstanceID = InstanceID;
            targetProp.AttrModifierSkill = AttrModifierSkill;
            for (int i = 0; i < m_listAttriubteModifier.Count; ++i)
            {
                targetProp.m_listAttriubteModifier.Add(m_listAttriubteModifier[i]);
            }
        }

        /// <summary>
        /// Parses "itemID_count_time_price" entries separated by '|'. For "1001_2_0_50|1002_1",
        /// suitList gets {1001, 2, 0, 50} and then {1002, 1}, with limitedTime and returnPrice not
        /// set on the second. A null or empty string leaves suitList untouched, possibly still
        /// null.
        /// </summary>
        void DealSuitString(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                if (suitList == null)
                {
                    suitList = new List<ItemSuitParam>();
                }
                string[] suitItmeStrArr = str.Split('|');
                if (suitItmeStrArr != null)
                {
                    // A non-empty string replaces any earlier entries instead of adding to them.
                    suitList.Clear();
                    for (int i = 0, imax = suitItmeStrArr.Length; i < imax; i++)
                    {
                        string[] suitParamStr = suitItmeStrArr[i].Split('_');
                        if (suitParamStr != null)
                        {
                            int itemID = 0, itemNum = 0, limitTime = 0, returnNum = 0;
                            // An entry whose first part isn't an integer is dropped. Later parts
                            // that fail to parse only leave that field unset.
                            if (suitParamStr.Length > 0 && int.TryParse(suitParamStr[0], out itemID))
                            {
                                ItemSuitParam param = new ItemSuitParam();
                                param.itemID = itemID;
                                if (suitParamStr.Length > 1 && int.TryParse(suitParamStr[1], out itemNum))
                                {
                                    param.itemCount = itemNum;
                                }
                                if (suitParamStr.Length > 2 && int.TryParse(suitParamStr[2], out limitTime))
                                {
                                    param.limitedTime = limitTime;
                                }  
                                if (suitParamStr.Length > 3 && int.TryParse(suitParamStr[3], out returnNum))
                                {
                                    param.returnPrice = returnNum;
                                }
                                suitList.Add(param);
                            }
                        }
                    }
                }
            }
        }
    }
}
