/*
 * Holds one level's combat values for an actor and fills them by reflection. The XmlNode and
 * XmlReader constructors look up each public field's name as an attribute and pass any text found
 * to _Set, which parses it into that field. CopyFrom uses the same field list to copy a whole
 * record. GetValueByMappingType then exposes selected fields under EACTORDATA ids, so a record's
 * values can be applied to an actor's data by id.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml;
using xGameData.Charactor;

namespace xGameData.Charactor.ConcreteCharactor.DynamicCharactor
{
    /// <summary>
    /// The combat values of an actor at one level (a RECORD of the actor level tables). Each field
    /// is read from the record attribute of the same name; a missing attribute leaves 0.
    /// </summary>
    public class DynamicCharactorCombatData
    {
        public int Level;
        public int EXP;
        public int ExpRegen;
        public int SkillPoint;

        public int HPLimit;
        public int HPRegen;
        public int MPLimit;
        public int MPRegen;
        public int XPLimit;
        public int XPRegen;
        public int AttackXP;
        public int AttackedXP;

        public int AD;
        public int AP;
        public int Armor;
        public int SpellBlock;
        public int AtkSpeed;
        public int MoveSpeed;
        public int HealthStealth;
        public int SpellVamp;
        public int ColdDown;
        public int Toughness;
        public int CriPro;
        public int CriDmg;
        public int APCri;
        public int APCriDmg;
        public int ArmorPen;
        public int ArmorPenRat;
        public int MagicPen;
        public int MagicPenRat;
        public int TotalDmgAdd;
        public int TotalDmgRate;
        public int ReviveTime;
        public int DeathTimeRat;

        public int DeadExp;
        public int DeadMoney;
        public int DeadScore;
        public int DeadEnergy;
        public int MoneyGain;
        public int DropID;
        public int DropMoney;
        public int DropPercent;
        public int CruelShake;
        /// <summary>
        /// Scale is the only float and the only field with a non-zero default, so it stays 1.0 when
        /// its attribute is absent. The other fields stay 0.
        /// </summary>
        public float Scale = 1.0f;

        /// <summary>
        /// Every public instance field, collected once per type. Adding a public field makes it
        /// readable from the XML attribute of the same name and copied by CopyFrom. The only types
        /// _Set handles are int and float.
        /// </summary>
        private static readonly FieldInfo[] s_fields = typeof(DynamicCharactorCombatData).GetFields(BindingFlags.Public | BindingFlags.Instance);

        public DynamicCharactorCombatData()
        {
        }

        /// <summary>
        /// A null record leaves every field at its default, because CopyFrom returns without
        /// copying.
        /// </summary>
        public DynamicCharactorCombatData(DynamicCharactorCombatData other)
        {
            CopyFrom(other);
        }

        public DynamicCharactorCombatData(XmlNode node)
        {
            // An attribute that is present but unparsable is skipped, like a missing one.
            for (int i = 0; i < s_fields.Length; i++)
            {
                XmlAttribute attr = node.Attributes[s_fields[i].Name];
                if (attr != null)
                {
                    _Set(s_fields[i], attr.Value);
                }
            }
        }

        public DynamicCharactorCombatData(XmlReader reader)
        {
            // The reader must already be positioned on the record element, since its indexer reads
            // attributes of the current node and gives null for absent ones.
            for (int i = 0; i < s_fields.Length; i++)
            {
                string value = reader[s_fields[i].Name];
                if (value != null)
                {
                    _Set(s_fields[i], value);
                }
            }
        }

        public void CopyFrom(DynamicCharactorCombatData other)
        {
            if (other == null)
            {
                return;
            }
            // All fields are int or float, so the copy shares nothing with the source record.
            for (int i = 0; i < s_fields.Length; i++)
            {
                s_fields[i].SetValue(this, s_fields[i].GetValue(other));
            }
        }

        /// <summary>
        /// The value of this record that feeds an actor data id (as ResetActorDataByCombatData
        /// applies them); false for an id no field maps to.
        /// </summary>
        public bool GetValueByMappingType(CharactorDataDefine.EACTORDATA type, out int value)
        {
            // Only the ids listed here have a source field. EXP, SkillPoint, the XP gain, death,
            // drop, money, CruelShake and Scale fields feed no id. For example, ACTORDATA2481 maps
            // to ColdDown, the id CharactorDynamicDataDefine names as the skill cooldown increase
            // rate.
            switch (type)
            {
                case CharactorDataDefine.EACTORDATA.ACTORDATA2004: value = Level; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2105: value = HPLimit; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2103: value = HPRegen; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2205: value = MPLimit; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2203: value = MPRegen; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2303: value = XPLimit; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2306: value = XPRegen; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2401: value = AD; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2411: value = AP; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2421: value = Armor; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2431: value = SpellBlock; return true;
                // Both ACTORDATA2441 and ACTORDATA2445 read AtkSpeed, so one table value feeds
                // both ids.
                case CharactorDataDefine.EACTORDATA.ACTORDATA2441: value = AtkSpeed; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2445: value = AtkSpeed; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2451: value = MoveSpeed; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2461: value = HealthStealth; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2471: value = SpellVamp; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2481: value = ColdDown; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2491: value = Toughness; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2501: value = CriPro; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2511: value = CriDmg; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2521: value = ArmorPen; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2524: value = ArmorPenRat; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2531: value = MagicPen; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2534: value = MagicPenRat; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2551: value = ReviveTime; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2554: value = DeathTimeRat; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2571: value = TotalDmgAdd; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2572: value = TotalDmgRate; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2621: value = APCri; return true;
                case CharactorDataDefine.EACTORDATA.ACTORDATA2631: value = APCriDmg; return true;
                // The caller must check the result, because value is 0 here as well as when a
                // mapped field really is 0.
                default: value = 0; return false;
            }
        }

        private void _Set(FieldInfo field, string text)
        {
            if (field.FieldType == typeof(float))
            {
                float f;
                // The invariant culture makes "1.5" parse as 1.5 on any machine. "1,5" fails
                // because NumberStyles.Float does not allow thousands separators, so Scale keeps
                // its previous value.
                if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    field.SetValue(this, f);
                }
            }
            else
            {
                int n;
                // NumberStyles.Integer allows surrounding spaces and a leading sign, so " -3 "
                // gives -3. Decimal text such as "12.5" and values beyond int range such as
                // "3000000000" fail and leave the field unchanged.
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                {
                    field.SetValue(this, n);
                }
            }
        }
    }
}
