/*
 * Turns a skill effect's parameter table into damage on up to MaxCounter targets. For each target
 * it adds a fixed value, a capped and scaled share of one attacker attribute, and a percentage
 * bonus from a second attribute, then sends a fresh DamageInfo to CombatStrategy.RequestDamage.
 * The static Process maps an incoming DamageInfo to AD, AP or real damage by parameter 0 and hands
 * the amount it already carries to that type's command. NotifyProcess heals the attacker for a
 * vampiric share of the damage dealt. It does this through one static HealParam that every call
 * rewrites before RequestHeal.
 */
using System;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using xGameData.Charactor;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using xGameUtility;
using System.Linq;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// 按伤害百分比，但不使用累计模式
    /// paramemter0 = 伤害类型（1 = AD, 2 = AP, 3 = REAL）/ 吸血属性选择
    /// paramemter1 = 固定伤害
    /// paramemter2 = 对应的比例的属性
    /// paramemter3 = 比例类型（1 = 固定值, 2 = 百分比）
    /// paramemter4 = 比例(整数）
    /// paramemter5 = 属性上限
    /// paramemter6 = 属性比例（整数，比值为：[0,100]）
    /// paramemter7 = 1 表示消耗属性
    /// paramemter8 = 加成属性
    /// paramemter9 = 加成比例（整数，比值为：[0,100]）
    /// </summary>
    class PercentDamageNewInstEffectCmd : AutoSkillEffectInvokerCmd<PercentDamageNewInstEffectCmd>
    {
         /// <summary>
         /// One HealParam shared by all instances and by the static NotifyProcess, so its fields
         /// only hold the values of the latest call.
         /// </summary>
         static HealParam m_healParam = new HealParam();
        public PercentDamageNewInstEffectCmd()
        {
            // Sets the heal type and method on the shared static object; NotifyProcess sets both
            // again before each use, so heals do not depend on this constructor having run.
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
        }

        /// <summary>
        /// Lifesteal for damage this effect caused: it heals the attacker and never the defender,
        /// and it ends silently at the first failed check (null info, unknown attacker or defender,
        /// building or lord defender, dead attacker, unknown effect id, or no vampire type).
        /// </summary>
        public static void NotifyProcess(DamageInfo info)
        {
            if (null == info)
            {
                return;
            }

            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (null == attacker)
            {
                return;
            }
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (null == defencer)
            {
                return;
            }
            #region 建筑回血效果特殊化掉，建筑回血有伤害机制控制！
            // A defender of role AI_BUILDER or LORD never heals the attacker, whatever the
            // effect's vampire setting.
            if (defencer.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.AI_BUILDER || defencer.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.LORD)
            {
                return;
            }
            #endregion
            if(!attacker.Alive.Value)
            {
                return;
            }
            SkillEffectData  effectData;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out effectData))
            {
                Debug.LogWarning(string.Format("Process PercentDamageInstEffectCmd heal failed {0}, fail to find data", info.iSourceID));
                return;
            }

            int vampiricvalue = 0;
            // Parameter 0 is read here but only matters for EEVT_SPECIAL, where 1 selects the AD
            // vampiric stat, 2 selects the HP one, and any other value ends without healing.
            int healPercent = effectData.GetParam(0);
            if (effectData.VampireType == SkillEffectDataDefine.EEffectVampireType.EEVT_NONE)
            {
                return;
            }
            else if (effectData.VampireType == SkillEffectDataDefine.EEffectVampireType.EEVT_HP_VAMPIRIC)
            {
                // A vampire type matching none of these branches leaves vampiricvalue at 0, so a
                // heal of 0 is still requested.
                attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.HPPassVampiricEXVALUE, out vampiricvalue);
            }
            else if (effectData.VampireType == SkillEffectDataDefine.EEffectVampireType.EEVT_AD_VAMPIRIC)
            {
                attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ADPassVampiricEXVALUE, out vampiricvalue);
            }
            else if (effectData.VampireType == SkillEffectDataDefine.EEffectVampireType.EEVT_SPECIAL)
            {
                if (healPercent == 1)
                {
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ADPassVampiricEXVALUE, out vampiricvalue);
                }
                else if(healPercent == 2)
                {
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.HPPassVampiricEXVALUE, out vampiricvalue);
                }
                else
                {
                    return;
                }
            }

            // The vampiric stat is read as a whole percent: a value of 15 against 200 damage gives
            // 30.0, and the cast below drops any fraction (15 against 7 gives 1.05, then 1).
            float tempDamage = (((float)vampiricvalue) / 100.0f) * info.iDamage;

            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
            m_healParam.healValue = (int)tempDamage;
            // The maximum equals the value, so the heal is exactly the computed amount.
            m_healParam.healMaxValue = m_healParam.healValue;
            m_healParam.raiser = attacker;
            // Raiser and target are both the attacker, so the attacker heals itself.
            m_healParam.healTarget = attacker;
            m_healParam.skillEffectId = info.iSourceID;
            m_healParam.sourcetype = defencer.staticData.RoleType;
            TSingleton<CombatStrategy>.GetInstance().RequestHeal(m_healParam);
        }

        /// <summary>
        /// Only relabels the damage type and checks it; the amount passed on is info.iDamage as
        /// already set. It returns false when the effect id is unknown or parameter 0 is not 1, 2
        /// or 3.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData data;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                Debug.LogError(string.Format("Skill effect {0} : fail to find data", info.iSourceID));
                return false;
            }

            int selectvalue = data.GetParam(0);
            if(selectvalue ==1)
            {
                info.eSourceIDType = EDamageType.AD_DAMAGE;
                return DirectADInstEffectCmd.ProcessAD(info, 0,info.iDamage, 0,0);
            }
            else if(selectvalue == 2)
            {
                info.eSourceIDType = EDamageType.AP_DAMAGE;
                return DirectAPInstEffectCmd.ProcessAP(info, 0, info.iDamage, 0, 0);
            }
            else if(selectvalue == 3)
            {
                info.eSourceIDType = EDamageType.REAL_DAMAGE;
                // ProcessRealDamage writes this same value back into iDamage when its checks pass.
                return RealDamageInstEffectCmd.ProcessRealDamage(info, info.iDamage);
            }
            else
            {
                Debug.LogError(string.Format("Skill effect {0} : parameter is incorrect", info.iSourceID));
                return false;
            }
        }
        /// <summary>
        /// Empty; it is called once at the start of each _CmplEffect.
        /// </summary>
        protected void Reset()
        {
           
        }
        /// <summary>
        /// Reads all parameters again for each target. Targets past MaxCounter, null targets and
        /// invalid attackers or targets get no damage. The base implementation runs after the loop
        /// as long as the target list was not empty.
        /// </summary>
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if(null == param.raiser)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }

            Reset();
            // An empty target list returns false without calling the base implementation.
            if(param.listTarget.Count <= 0)
            {
                return false;
            }

            // With three targets and MaxCounter 2, only the first two list entries are considered;
            // a MaxCounter of 0 or less processes none but still reaches the base call.
            int maxCounter = Math.Min(param.listTarget.Count, data.MaxCounter);
            int effectTime = 0;
            for (int i = 0; i < maxCounter; i++)
            {
                // Null entries are skipped before effectTime is counted. An invalid attacker or
                // defender is skipped only after it has been counted.
                if (null == param.listTarget[i] || null == param.listTarget[i].DynamicData)
                {
                    continue;
                }
                effectTime++;
                int iDamage=0;
                int fixedValue = data.GetParam(1);
                int propertyType = data.GetParam(2);
                int propertyValue = data.GetParam(4);
                int propertyLimt = data.GetParam(5);
                int propertyPercent = data.GetParam(6);
                int percentType =data.GetParam(3);
                // Attribute consumption can happen only on the first target that passes the null
                // check. If that target then fails IsValid, no later target consumes anything.
                bool isUserRate = data.GetParam(7) == 1 && effectTime ==1;
                int propertyType1 = data.GetParam(8);
                // Parameter 9 is a whole percent: 30 becomes 0.3.
                float rate = data.GetParam(9) * 0.01f;

                DynamicCharactor attacker = param.raiser;
                DynamicCharactor defencer = param.listTarget[i];
                if (!attacker.IsValid() || !defencer.IsValid())
                {
                    continue;
                }

                 //固定伤害 （减去属性，在计算）
                if (propertyType ==(int)CharactorDataDefine.EACTORATTRIBUT.ADValue)
                {
                    // The AD case uses the attacker's full EATTR_base_addamage value as the
                    // attribute.
                    int tempAttributeValue = 0;
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_base_addamage, out tempAttributeValue);
                    iDamage = fixedValue + GetPercentDamage(percentType, tempAttributeValue, propertyValue, propertyLimt, propertyPercent);
                }
                else if(propertyType ==(int)CharactorDataDefine.EACTORATTRIBUT.APValue)
                {
                    int tempAttributeValue = 0;
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_base_addmagicdamage, out tempAttributeValue);
                    iDamage = fixedValue + GetPercentDamage(percentType, tempAttributeValue, propertyValue, propertyLimt, propertyPercent);
                }
                else if (propertyType == (int)CharactorDataDefine.EACTORATTRIBUT.OnlyADValue)
                {
                    int tempAttributeValue = 0;
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_base_addamage, out tempAttributeValue);
                    // The attacker's CombateData.AD is subtracted and the result floored at 0: 150
                    // minus 100 gives 50, and 80 minus 100 gives 0.
                    tempAttributeValue = Math.Max(0, tempAttributeValue - attacker.CombateData.AD);
                    iDamage = fixedValue + GetPercentDamage(percentType, tempAttributeValue, propertyValue, propertyLimt, propertyPercent);
                }
                else if (propertyType == (int)CharactorDataDefine.EACTORATTRIBUT.OnlyAPValue)//新增固定伤害为，只取AP
                {
                    int tempAttributeValue = 0;
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_base_addmagicdamage, out tempAttributeValue);
                    // Same as the branch above, but uses the magic attribute minus CombateData.AP.
                    tempAttributeValue = Math.Max(0, tempAttributeValue - attacker.CombateData.AP);
                    iDamage = fixedValue + GetPercentDamage(percentType, tempAttributeValue, propertyValue, propertyLimt, propertyPercent);
                }
                else if (propertyType == (int)CharactorDataDefine.EACTORATTRIBUT.ExPurchaseValue)
                {
                    int tempAttributeValue = 0;
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ExPurchase, out tempAttributeValue);
                    iDamage = fixedValue + GetPercentDamage(percentType, tempAttributeValue, propertyValue, propertyLimt, propertyPercent);
                    if (isUserRate)
                    {
                        // The amount consumed matches the damage base before parameter 6 scales
                        // it. With percent type 2, ExPurchase 200, ratio 50 and limit 80, the
                        // amount is min(100, 80) = 80, and ModifyCurrentValue is called with 120.
                        int useValue = GetUseAttributeValue(percentType, tempAttributeValue, propertyValue, propertyLimt);
                        attacker.DynamicData.ModifyCurrentValue((int)CharactorDataDefine.EACTORDATA.ExPurchase, tempAttributeValue - useValue);
                    }
                }
                else if (propertyType > 100)
                {
                    int tempAttributeValue = 0;
                    // A property type above 100 is used directly as the dynamic-data index.
                    attacker.DynamicData.GetValue(propertyType, out tempAttributeValue);
                    iDamage = fixedValue + GetPercentDamage(percentType, tempAttributeValue, propertyValue, propertyLimt, propertyPercent);
                }
                else
                {
                    // Any other property type, 0 included, gives only the fixed damage.
                    iDamage = fixedValue;
                }
                         
              
                //属性加成

                if(propertyType1 ==(int)CharactorDataDefine.EACTORATTRIBUT.ADValue)
                {
                    // The bonus attribute is optional: a propertyType1 matching no branch adds
                    // nothing.
                    int tempAttributeValue = 0;
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_base_addamage, out tempAttributeValue);
                    // With attribute 200 and rate 0.3 this adds 60; fractions are truncated.
                    iDamage += AttributeNewValue(tempAttributeValue, rate);
                }
                else if(propertyType1== (int)CharactorDataDefine.EACTORATTRIBUT.APValue)
                {
                    int tempAttributeValue = 0;
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_base_addmagicdamage, out tempAttributeValue);
                    iDamage += AttributeNewValue(tempAttributeValue,rate);
                }
                else if(propertyType1 ==(int)CharactorDataDefine.EACTORATTRIBUT.OnlyADValue)
                {
                    int tempAttributeValue = 0;
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_base_addamage, out tempAttributeValue);
                    // Same subtraction and floor at 0 as the OnlyADValue damage case above.
                    tempAttributeValue = Math.Max(0, tempAttributeValue - attacker.CombateData.AD);
                    iDamage += AttributeNewValue(tempAttributeValue, rate);
                }
                else if(propertyType1==(int)CharactorDataDefine.EACTORATTRIBUT.OnlyAPValue)//新增固定伤害为，只取AP
                {
                    int tempAttributeValue = 0;
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_base_addmagicdamage, out tempAttributeValue);
                    tempAttributeValue = Math.Max(0, tempAttributeValue - attacker.CombateData.AP);
                    iDamage += AttributeNewValue(tempAttributeValue, rate);
                }
                else if(propertyType1 > 100)
                {
                    int tempAttributeValue = 0;
                    attacker.DynamicData.GetValue(propertyType1, out tempAttributeValue);
                    iDamage += AttributeNewValue(tempAttributeValue, rate);
                }


               
                // Each target gets its own new DamageInfo. Team ids come from TeamID, not from the
                // EATTR_eTeamID values read into eAttackDefined.
                DamageInfo newInfo = new DamageInfo();
                newInfo.iAttackID = param.raiser.InstanceID;
                int eAttackDefined = 1;
                param.raiser.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_eTeamID, out eAttackDefined);
                newInfo.iAttackTeamID = param.raiser.TeamID;
                newInfo.eAttackerType = (int)param.raiser.staticData.RoleType;
                newInfo.iDefencerID = param.listTarget[i].InstanceID;
                eAttackDefined = 1;
                param.listTarget[i].DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_eTeamID, out eAttackDefined);
                newInfo.iDefencerTeamID =param.listTarget[i].TeamID;
                newInfo.eDefencerType = (int)param.listTarget[i].staticData.RoleType;
                newInfo.eSourceType = EDamageSourceType.EDST_SKILL;
                newInfo.iSourceSkillID = param.SkillSourceType;
                // iSourceID is this effect's id, which lets later lookups such as NotifyProcess
                // find this effect data again.
                newInfo.iSourceID = data.ID;
                newInfo.iDamage = iDamage;
                // The damage is sent as a request, and the combat strategy decides what happens to
                // it. No type is set here.
                TSingleton<CombatStrategy>.GetInstance().RequestDamage(newInfo);
            }

            // Runs once after all targets, not once per target.
            return base._CmplEffect(data, param);
        }
            
        /// <summary>
        /// Percent type 1 takes min(attribute, ratio) as a flat amount, type 2 takes ratio% of the
        /// attribute, and any other type gives 0. The result is capped at the limit, then scaled by
        /// attributePercent%. Example: type 2, attribute 300, ratio 20, limit 50, attributePercent
        /// 80 gives 60, then 50, then 40.
        /// </summary>
        private int GetPercentDamage(int percentType, int attributeValue, int percent, int attributeLimt, int attributePercent)
        {
            int tempValue = 0;
            if (percentType == 1)
            {
                tempValue = Mathf.Min(attributeValue, percent);
            }
            else if (percentType == 2)
            {
                tempValue = (int)(attributeValue * percent * 0.01f);
            }
            else
            {
                tempValue = 0;
            }

            tempValue = Mathf.Min(tempValue, attributeLimt);
            return (int)(tempValue * attributePercent * 0.01f);
        }

        /// <summary>
        /// 获取属性上限被消耗后的值
        /// </summary>
        /// <param name="percentType"></param>
        /// <param name="attributeValue"></param>
        /// <param name="percent"></param>
        /// <param name="attributeLimt"></param>
        /// <returns></returns>
        private int GetUseAttributeValue(int percentType, int attributeValue, int percent, int attributeLimt)
        {
            // Same first two steps as GetPercentDamage (percent or flat amount, then the limit
            // cap) without the final attributePercent scaling, so it returns the raw amount to
            // consume.
            int tempValue = 0;
            if (percentType == 1)
            {
                tempValue = Mathf.Min(attributeValue, percent);
            }
            else if (percentType == 2)
            {
                tempValue = (int)(attributeValue * percent * 0.01f);
            }
            else
            {
                tempValue = 0;
            }
            if (tempValue > attributeLimt)
            {
                return attributeLimt;
            }
            else
            {
                return tempValue;
            }
        }
        /// <summary>
        /// The cast truncates toward zero: 7 × 0.3 = 2.1 gives 2.
        /// </summary>
        private int AttributeNewValue(int value, float percent)
        {
            return (int)(value * percent);
        }
    }
}
