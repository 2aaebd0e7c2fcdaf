/*
 * Handles physical (AD) buff damage and the heal that follows it. The static m_healParam is the
 * only state the parts share. Process resolves the effect data and both actors from a DamageInfo
 * and checks that the defender can be hit and that the needed physics properties exist. It then
 * runs the AD combat processer and writes the damage back into the DamageInfo. NotifyProcess heals
 * the attacker by a vampire percentage of info.iDamage, so its heal matches a hit only once
 * Process has filled that in. _CmplEffect places the effect's buff on up to MaxCounter targets
 * before deferring to the base invoker.
 */
using System;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
    using xGameData.Charactor;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using xGameUtility.Helper;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameData.SkillEffect;
    using xGameUtility;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
    using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;

    internal class BuffADEffectCmd : AutoSkillEffectInvokerCmd<BuffADEffectCmd>
    {
        /// <summary>
        /// One heal param is shared by every call and every instance. NotifyProcess sets its type,
        /// method, amount, cap, raiser, target and effect id before each heal request, so those
        /// fields do not carry over from an earlier call.
        /// </summary>
        static HealParam m_healParam = new HealParam();
        /// <summary>
        /// Returns false and leaves info unchanged if any lookup or check fails. On success,
        /// info.iDamage holds the processed damage and the damage type is marked AD.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData skillEffect;
            if (!SkillEffectDataManager.GetInstance().GetData(info.iSourceID, out skillEffect))
            {
                DevDebug.LogError(string.Format("Process AD inst skill damage failed {0}, fail to find data", info.iSourceID));
                return false;
            }
            DynamicCharactor atker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (null == atker)
            {
                DevDebug.LogError(("Fail to find attacker " + info.iAttackID));
                return false;
            }

            DynamicCharactor defer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (null == defer)
            {
                DevDebug.LogError(("Fail to find defencer " + info.iDefencerID));
                return false;
            }

            // A defender that this source cannot attack is rejected before any damage is computed.
            if (!CharactorHelper.ActorCanBeAttack(defer, true, info.iSourceID))
            {
                DevDebug.LogWarning(("attacker can not be attack " + info.iDefencerID));
                return false;
            }
            // Each of the three property reads gates the combat step: if the defence, attack or
            // penetration property is missing, the method logs and returns false before the
            // processer runs.
            int defenceValue;
            if (!defer.DynamicData.GetValue((int)EACTORDATA.DYNAMIC_PHYSICS_DEFENCE, out defenceValue))
            {
                DevDebug.LogError("defencer can not find property ");
                return false;
            }
            int damageValue;
            if (!atker.DynamicData.GetValue((int)EACTORDATA.DYNAMIC_PHYSICS_ATTACH, out damageValue))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", atker.InstanceID, EACTORDATA.DYNAMIC_PHYSICS_ATTACH));
                return false;
            }
            int pentrValue;
            if (!atker.DynamicData.GetValue((int)EACTORDATA.DYNAMIC_PHYSICS_PENETRATION, out pentrValue))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", atker.InstanceID, EACTORDATA.DYNAMIC_PHYSICS_PENETRATION));
                return false;
            }


            int valueProcessed = 0;
            // The param carries the skill's base damage and penetration values from effect params
            // 0, 1 and 2. It also holds the distance between the two actors measured with their
            // collider radii, and any appended attribute and value from the DamageInfo.
            var param = CombatBaseProcesserParam.AutoCreate(atker.InstanceID, defer.InstanceID);
            param.SkillEffectID = skillEffect.ID;
            param.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(atker.transform.position, atker.colliderRaidus, defer.transform.position, defer.colliderRaidus);
            param.SkillDamage = skillEffect.GetParam(0);
            param.SkillEffectPentr = skillEffect.GetParam(1);
            param.SkillEffectPentrRate = skillEffect.GetParam(2);
            param.addProperites = info.iappendattribute;
            param.addvalue = info.iappendattributevalue;
            // The combat strategy picks its handling by attacker and defender role types. A failed
            // processing returns false before info is touched.
            if (!CombatStrategy.GetInstance().ProcessCombat((int)atker.staticData.RoleType, (int)defer.staticData.RoleType, CombatProcesserType.CombatADProcesser,
                    param,
                    out valueProcessed))
            {
                return false;
            }

            info.iDamage = valueProcessed;
            info.eSourceIDType = EDamageType.AD_DAMAGE;
            return true;
        }
        /// <summary>
        /// 只负责回血相关的处理
        /// </summary>
        /// <param name="info"></param>
        public static void NotifyProcess(DamageInfo info)
        {
            // Returns quietly on a null info, a missing or dead attacker, missing effect data or a
            // NONE vampire type. Otherwise the attacker heals itself.
            if (null == info)
            {
                return;
            }
            DynamicCharactor atker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (null == atker)
            {
                return;
            }
            if (!atker.Alive.Value)
            {
                return;
            }
            SkillEffectData effectData;
            if (SkillEffectDataManager.GetInstance().GetData(info.iSourceID, out effectData) && null != effectData)
            {
                if (effectData.VampireType == SkillEffectDataDefine.EEffectVampireType.EEFFECT_VAMPIRE_NONE)
                {
                    return;
                }
                int vampireValue = 0;
                // The physics vampire rate is read as the default. EEFFECT_VAMPIRE_ALL, and any
                // type other than MAGIC or PHYSICS, therefore heal by the physics rate; MAGIC
                // replaces it with the magic rate.
                atker.DynamicData.GetValue((int)EACTORDATA.DYNAMIC_VAMPIRE_PHYSICS, out vampireValue);
                if (effectData.VampireType != SkillEffectDataDefine.EEffectVampireType.EEFFECT_VAMPIRE_ALL)
                {
                    if (effectData.VampireType == SkillEffectDataDefine.EEffectVampireType.EEFFECT_VAMPIRE_MAGIC)
                    {
                        atker.DynamicData.GetValue((int)EACTORDATA.DYNAMIC_VAMPIRE_MAGIC, out vampireValue);
                    }
                    else if (effectData.VampireType == SkillEffectDataDefine.EEffectVampireType.EEFFECT_VAMPIRE_PHYSICS)
                    {
                        atker.DynamicData.GetValue((int)EACTORDATA.DYNAMIC_VAMPIRE_PHYSICS, out vampireValue);
                    }

                }
                // The vampire value is a percent of the dealt damage. For example, 15 on 200
                // damage gives 30, and 15 on 33 damage gives 4.95, which the int cast below
                // truncates to 4.
                float healValue = vampireValue / 100.0f * info.iDamage;
                m_healParam.healType = HealParam.HealType.HP;
                m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
                m_healParam.healValue = (int)healValue;
                // The cap is set to the same truncated amount, so the requested heal and its
                // maximum match.
                m_healParam.healMaxValue = m_healParam.healValue;
                m_healParam.raiser = atker;
                m_healParam.healTarget = atker;
                m_healParam.skillEffectId = info.iSourceID;
                CombatStrategy.GetInstance().RequestHeal(m_healParam);
            }
        }

        #region Constructor
        /// <summary>
        /// Each construction resets type and method on the static param shared with all other
        /// instances and with NotifyProcess.
        /// </summary>
        public BuffADEffectCmd()
        {
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
        }
        #endregion
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            // A missing raiser is a hard error. An empty target list is only a false return that
            // skips the base completion.
            if (null == param.raiser)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                return false;
            }
            // Buffs go to the first min(count, MaxCounter) targets. Each buff is added under the
            // raiser's effect id, role type and team.
            int length = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int kCounter = 0
                ; kCounter < length
                ; ++kCounter)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[kCounter].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);
            }

            return base._CmplEffect(data, param);
        }
    }
}
