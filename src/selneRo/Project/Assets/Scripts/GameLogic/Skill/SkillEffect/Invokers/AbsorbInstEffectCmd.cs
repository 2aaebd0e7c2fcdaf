/*
 * Drains HP, MP or XP from an enemy and, for MP and XP, gives part of it back to the attacker as a
 * heal. _CmplEffect walks the targets and calls AbsorbTargetValue for each enemy.
 * AbsorbTargetValue reads its settings from the effect parameters, computes the amount and scales
 * it by a buff or tag layer count found through _SetBuffLayer or _SetTagLayer. It then sends a
 * damage request for HP, or subtracts and heals for MP and XP. The two static fields carry the
 * searched ID and the found layer count between these static methods, so AbsorbTargetValue resets
 * them first. Process is a separate check that a damage record names known effect data and a
 * living enemy.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.GameLogic.CharactorTriggerTag;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using xGameData.SkillEffect;
using xGameData.Charactor;
using xGameUtility;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// ********************************************************
    /// @class AbsorbInstEffectCmd 
    /// @brief  瞬时吸取效果
    /// @note
    /// *********************************************************
    internal class AbsorbInstEffectCmd : AutoSkillEffectInvokerCmd<AbsorbInstEffectCmd>
    {
        /// <summary>
        /// Layer count found by the last _SetBuffLayer or _SetTagLayer call; stays 0 when no
        /// matching buff or tag exists, which leaves the absorb amount unscaled.
        /// </summary>
        private static int m_BufforTaglayer = 0;
        /// <summary>
        /// Base ID searched by the layer lookups, set from effect parameter PART_7 in
        /// AbsorbTargetValue; the lookups also try the four IDs after it.
        /// </summary>
        private static int m_TagBuffID = 0;
        
        public AbsorbInstEffectCmd() { }

        // out 对象不能为空
        public static bool Process(LevelUtility.DamageInfo info)
        {
            SkillEffectData data;

            if (!xGameUtility.TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                return false;
            }

            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (null == attacker)
            {
                return false;
            }

            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (null == defencer)
            {
                return false;
            }
            if (!defencer.Alive.Value)
            {
                return false;
            }
            if (attacker.TeamID == defencer.TeamID)
            {
                return false;
            }

            return true;
        }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            // A missing raiser is only logged here, not thrown, and execution carries on into the
            // loop.
            if (null == param.raiser)
            {
                DevDebug.LogError("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            int targetcount = 0;
            // Teammates of the raiser are skipped and do not count toward MaxCounter; dead targets
            // are not filtered in this loop.
            for (int i = 0; i < param.listTarget.Count; i++)
            {
                DynamicCharactor attacker = param.raiser;   // 召唤者
                DynamicCharactor defencer = param.listTarget[i];
                if (defencer.TeamID == attacker.TeamID)
                    continue;

                bool res = AbsorbTargetValue(attacker, defencer, data);

                // The first target whose absorb fails ends the whole effect with false and skips
                // the base call; targets handled before it keep their changes.
                if (!res)
                {
                    return false;
                }

                targetcount++;

                // The limit is checked after the increment, so at least one enemy is processed
                // even when MaxCounter is 0 or less.
                if (targetcount >= data.MaxCounter)
                    break;
            }

            return base._CmplEffect(data, param);
        }

        /// <summary>
        /// Returns false without changes when either character fails CharactorHelper.IsValid or
        /// when the attribute or conversion type parameter is unknown; otherwise applies the drain
        /// and returns true.
        /// </summary>
        public static bool AbsorbTargetValue(DynamicCharactor attacker, DynamicCharactor defencer, SkillEffectData data)
        {
            if (!CharactorHelper.IsValid(attacker) || !CharactorHelper.IsValid(defencer))
            {
                return false;
            }

            // Clears the shared static state so a layer count found for an earlier target or
            // effect does not scale this one.
            Reset();

            int attributeType = data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_0);                                // 属性类型
            int covertType = data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_1);                                   // 转换类型
            int covertValue = data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_2);                                  // 转换值
            int healValue = data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_3);                                    // 恢复血量万分比
            int dependentAttribute = data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_4);                           // 依赖属性
            int attributeModulus = data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_5);                             // 属性占比
            m_TagBuffID = data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_7);                                        // 标记或者buff的id
            int tagbufflayer = data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_8);                                   // 标记层数或buff层数

            CharactorDataDefine.EACTORDATA sourceAttributeType = CharactorDataDefine.EACTORDATA.ACTOR_DATA_IABILITYTYPE;                  // 被作用方属性
            CharactorDataDefine.EACTORDATA targetAttributeType = CharactorDataDefine.EACTORDATA.ACTOR_DATA_IABILITYTYPE;                  // 作用方属性
            HealParam.HealType healType = HealParam.HealType.NONE;

            // Maps the attribute type to the defender's current value, its cap and the matching
            // heal type: HP with max HP, MP with max MP, XP with XP count.
            if ((int)SkillEffectDataDefine.EInstanceEffectAttributeType.HP == attributeType)
            {
                sourceAttributeType = CharactorDataDefine.EACTORDATA.ACTOR_DATA_IHP;
                targetAttributeType = CharactorDataDefine.EACTORDATA.ACTOR_DATA_IMAXHP;
                healType = HealParam.HealType.HP;
            }
            else if ((int)SkillEffectDataDefine.EInstanceEffectAttributeType.MP == attributeType)
            {
                sourceAttributeType = CharactorDataDefine.EACTORDATA.ACTOR_DATA_IMP;
                targetAttributeType = CharactorDataDefine.EACTORDATA.ACTOR_DATA_IMAXMP;
                healType = HealParam.HealType.MP;
            }
            else if ((int)SkillEffectDataDefine.EInstanceEffectAttributeType.XP == attributeType)
            {
                sourceAttributeType = CharactorDataDefine.EACTORDATA.ACTOR_DATA_IXP;
                targetAttributeType = CharactorDataDefine.EACTORDATA.ACTOR_DATA_IXPCOUNT;
                healType = HealParam.HealType.XP;
            }
            else
            {
                DevDebug.LogWarning("Attribute type parameter is incorrect.");
                return false;
            }

            // 吸取的值
            int absorbValue = 0;
            // CONSTANT takes a percentage of the defender's current value, PERCENT a percentage of
            // its cap, and NUMBER uses covertValue as is. Integer division truncates: current HP
            // 800 with covertValue 25 gives 800 * 25 / 100 = 200, while 7 * 10 / 100 gives 0.
            if ((int)SkillEffectDataDefine.EInstanceEffectAttributeCovertType.CONSTANT == covertType)
            {
                int sourceAttributeValue = 0;
                defencer.DynamicData.GetValue((int)sourceAttributeType, out sourceAttributeValue);  // 被作用方属性值
                absorbValue = sourceAttributeValue * covertValue / 100;

            }
            else if ((int)SkillEffectDataDefine.EInstanceEffectAttributeCovertType.PERCENT == covertType)
            {
                int targetAttributeValue = 0;
                defencer.DynamicData.GetValue((int)targetAttributeType, out targetAttributeValue);  // 作用方属性值
                absorbValue = targetAttributeValue * covertValue / 100;
            }

            else if ((int)SkillEffectDataDefine.EInstanceEffectAttributeCovertType.NUMBER == covertType)
            {
                absorbValue = covertValue;
            }
            else
            {
                DevDebug.LogWarning("Convert parameter is incorrect.");
                return false;
            }

            int dependentAttributeValue = 0;
            // A bonus from the attacker's attribute named by PART_4 is added only when that read
            // succeeds. For example, a value of 300 with PART_5 = 50 adds 300 * 0.5 = 150, turning
            // 200 into 350.
            if (attacker.DynamicData.GetValue(dependentAttribute, out dependentAttributeValue))
            {
                absorbValue = absorbValue + (int)(dependentAttributeValue * (attributeModulus / 100.0f));
            }

            //处理标记

            if (data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_6) == 1)
            {
                // PART_6 picks where the layer count is read: 1 is a buff on the defender, 2 a tag
                // on the defender, 3 a buff on the attacker and 4 a tag on the attacker. Any other
                // value leaves the count at 0.
                _SetBuffLayer(defencer);
            }
            else if (data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_6) == 2)
            {
                _SetTagLayer(defencer);
            }
            else if (data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_6) == 3)
            {
                _SetBuffLayer(attacker);
            }
            else if (data.GetParam((int)SkillEffectDataDefine.EInstanceEffectParam.PART_6) == 4)
            {
                _SetTagLayer(attacker);
            }

            // Each layer adds PART_8 percent, truncated to int. For example, 3 layers with PART_8
            // = 10 scale 350 by 1.3 to 455. With no layers found the factor is 1.
            absorbValue = (int)(absorbValue * (1.0f + m_BufforTaglayer * tagbufflayer / 100.0f));           

            // 修改数值
            if ((int)SkillEffectDataDefine.EInstanceEffectAttributeType.HP == attributeType)
            {
                // HP is drained only through a skill damage request of absorbValue sent to
                // CombatStrategy; this branch requests no heal for the attacker.
                LevelUtility.DamageInfo damageInfor = TEventArgs<LevelUtility.DamageInfo>.AutoCreate();

                damageInfor.iAttackID = attacker.InstanceID;
                //判断与阵营的影响
                int attributeValue = (int)EATTRIBUTE.DATA_iDefultCopyID;
                attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ACTOR_DATA_IABILITYTYPE, out attributeValue);
                damageInfor.iAttackTeamID = attacker.TeamID;
                damageInfor.eAttackerType = (int)attacker.staticData.RoleType;

                damageInfor.iDefencerID = defencer.InstanceID;
                attributeValue = (int)EATTRIBUTE.DATA_iDefultCopyID;
                defencer.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ACTOR_DATA_IABILITYTYPE, out attributeValue);
                damageInfor.iDefencerTeamID = defencer.TeamID;
                damageInfor.eDefencerType = (int)defencer.staticData.RoleType;

                damageInfor.eSourceType = LevelUtility.EDamageSourceType.EDST_SKILL;
                damageInfor.iSourceID = data.ID;
                damageInfor.iDamage = absorbValue;
                damageInfor.eSourceIDType = LevelUtility.EDamageType.AP_DAMAGE;

                xGameUtility.TSingleton<CombatStrategy>.GetInstance().RequestDamage(damageInfor);
            }
            else
            {
                // MP and XP are lowered directly on the defender by absorbValue. The attacker is
                // then healed by a fixed amount of absorbValue * PART_3 / 100, so 455 with PART_3
                // = 40 heals 182.
                defencer.DynamicData.ModifyCurrentValue((int)sourceAttributeType,
                    delegate (int cursor)
                    {
                        return cursor - absorbValue;
                    }
                );

                int finalvalue = absorbValue * healValue / 100;
                HealParam healInfor = new HealParam();
                healInfor.raiser = null;
                healInfor.healTarget = attacker;
                healInfor.healType = healType;
                healInfor.healMethod = HealParam.HealMethod.FIX_VALUE;
                healInfor.healValue = finalvalue;
                healInfor.healMaxValue = Int32.MaxValue;
                healInfor.skillEffectId = data.ID;
                healInfor.sourcetype = defencer.staticData.RoleType;

                xGameUtility.TSingleton<CombatStrategy>.GetInstance().RequestHeal(healInfor);
            }

            return true;
        }

        /// <summary>
        /// Tries tag IDs m_TagBuffID through m_TagBuffID + 4 on the actor and stores the
        /// CurrentOverlap of the first tag found. If none matches, m_BufforTaglayer keeps its
        /// value, which is 0 after Reset.
        /// </summary>
        protected static void _SetTagLayer(DynamicCharactor actor)
        {
            if(actor == null)
            {
                return;
            }

            for (int i = 0; i < 5; i++)
            {
                CharactorTagActor tagactor = xGameUtility.TSingleton<CharactorTagManager>.GetInstance().GetActorTagByFilter(actor.InstanceID ,
                    delegate (CharactorTagActor tag)
                    {
                        return tag.Data.ID == m_TagBuffID + i;
                    });

                if (tagactor != null)
                {
                    m_BufforTaglayer = tagactor.CurrentOverlap;
                    break;
                }
            }
        }

        /// <summary>
        /// Same search over the actor's buffs in CharactorBuffActionMgr, taking the Overlay of the
        /// first entry the enumerator yields; when the base ID is 0, only that one ID is tried.
        /// </summary>
        protected static void _SetBuffLayer(DynamicCharactor actor)
        {
            if(actor == null)
            {
                return;
            }

            for (int i = 0; i < 5; i++)
            {
                
                System.Collections.IEnumerator enumerator = xGameUtility.TSingleton<CharactorBuffActionMgr>.GetInstance().GetCharactorEffectByID(actor.InstanceID, m_TagBuffID + i);
                if(enumerator != null && enumerator.MoveNext())
                {
                    m_BufforTaglayer = (enumerator.Current as DynamicActorBuff).Overlay;
                    break;
                }
                else if(m_TagBuffID == 0)
                {
                    break;
                }
            }
        }

        protected static void Reset()
        {
            m_BufforTaglayer = 0;
            m_TagBuffID = 0;
        }
    }
}
