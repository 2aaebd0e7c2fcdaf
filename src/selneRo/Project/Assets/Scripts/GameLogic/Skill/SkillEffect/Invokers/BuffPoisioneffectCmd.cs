/*
 * Registers the effect as a buff on up to MaxCounter targets and offers two static damage hooks.
 * Process recomputes a hit's damage from effect params 1 and 2: a fixed amount, a percent of the
 * defender's max HP, or a percent of its current HP. NotifyProcess heals the attacker by its
 * vampire percent of the hit's damage through the combat strategy, filling one shared static
 * HealParam each time.
 */
using System;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

using xGameData.Skill;
using xGameData.SkillEffect;
using xGameData.Charactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;
using selneRo.Server.SharedCode;
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class BuffPoisioneffectCmd : AutoSkillEffectInvokerCmd<BuffPoisioneffectCmd>
    {
        /// <summary>
        /// One static heal request is shared by every call; NotifyProcess refills its fields before
        /// each RequestHeal.
        /// </summary>
        static HealParam m_healParam =  new HealParam();

        public BuffPoisioneffectCmd()
		{
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
		}

        /// <summary>
        /// Gives no heal when info is null, when either character is missing, when the defender is
        /// a monster or stone, or when the attacker is dead.
        /// </summary>
        public static void NotifyProcess(DamageInfo info)
        {
            // 命中，开始处理治疗，如果是怪物，则不治疗
            if (info == null)
            {
                return;
            }

            DynamicCharactor ra = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);

            if (ra == null)
            {
                return;
            }

            DynamicCharactor rt = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);

            if (rt == null)
            {
                return;
            }

            if (rt.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ACTOR_MONSTER
                || rt.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ACTOR_STONE)
            {
                return;
            }

            if (!ra.Alive.Value)
            {
                return;
            }

            SkillEffectData data = null;
            // A missing effect entry logs a warning and heals nothing.
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                DevDebug.LogWarning(string.Format("Process PercentDamageInstEffectCmd heal failed {0}, fail to find data", info.iSourceID));
                return;
            }
            int percent = 0;
            // VAMPIRE_NONE stops here. A vampire type other than magic or attack leaves percent at
            // 0 and still requests a heal of 0.
            if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.VAMPIRE_NONE)
            {
                return;
            }
            else if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.VAMPIRE_MAGIC)
            {
                ra.DynamicData.GetValue((ushort)Server.SharedCode.EActorProperty.MagicVampirePercent, out percent);
            }
            else if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.VAMPIRE_ATTACK)
            {
                ra.DynamicData.GetValue((ushort)Server.SharedCode.EActorProperty.AttackVampirePercent, out percent);
            }
            
            // Percent is a whole number, so 20 on 150 damage heals 30. The int cast truncates, so
            // 15 on 10 damage heals 1.
            float healValue = (percent / 100.0f) * info.iDamage;

            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
            m_healParam.healValue = (int)healValue;
            m_healParam.healMaxValue = m_healParam.healValue;
            m_healParam.raiser = ra;
            // The attacker is both raiser and heal target, while the source type is the defender's
            // role type.
            m_healParam.healTarget = ra;
            m_healParam.skillEffectId = info.iSourceID;
            m_healParam.sourcetype = rt.staticData.RoleType;
            TSingleton<CombatStrategy>.GetInstance().RequestHeal(m_healParam);
        }

        /// <summary>
        /// Each failed check logs and returns false with iDamage unchanged. On success, iDamage is
        /// replaced and true is returned.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData data = null;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                DevDebug.LogError(string.Format("Process AD inst skill damage failed {0}, fail to find data", info.iSourceID));
                return false;
            }

            DynamicCharactor attackRole = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (attackRole == null)
            {
                DevDebug.LogError("Fail to find attacker " + info.iAttackID);
                return false;
            }

            DynamicCharactor cureRole = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (cureRole == null)
            {
                DevDebug.LogError("Fail to find defencer " + info.iDefencerID);
                return false;
            }

            if (!CharactorHelper.ActorCanBeAttack(cureRole, true, info.iSourceID))
            {
                DevDebug.LogWarning("attacker can not be attack " + info.iDefencerID);
                return false;
            }

            // 这里重新计算毒药的伤害值
            int percentParam = data.GetParam(1);

            int pValue = data.GetParam(2);

            int attValue = 0;

            // Param 1 picks the formula. A value of 1 makes param 2 the damage; 2 and 3 treat
            // param 2 as a percent of max or current HP; any other value gives 0.
            if (percentParam == 1)
            {
                attValue = pValue;
            }
            else if (percentParam == 2)
            {
                int roleHp = 0;
                // HP comes from GetAddValue with the hit's appended attribute and value, and if
                // that read fails the damage stays 0. For example, a max HP of 2000 with a param 2
                // of 5 gives 100.
                if (cureRole.DynamicData.GetAddValue((int)EActorProperty.MaxHP, info.iappendattribute, info.iappendattributevalue, out roleHp))
                {
                    attValue = (int)(roleHp * (pValue / 100.0f));
                }
            }
            else if (percentParam == 3)
            {
                int roleCurHp = 0;
                if(cureRole.DynamicData.GetAddValue((int)EActorProperty.CurHP, info.iappendattribute, info.iappendattributevalue, out roleCurHp))
                {
                    attValue = (int)(roleCurHp * (pValue / 100.0f));
                }
            }         

            // This is written even when it is 0, so an unknown param 1 or a failed HP read zeroes
            // the hit yet still returns true.
            info.iDamage = attValue;

            return true;
        }

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (param.raiser == null )
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            // An empty target list returns false before the base call.
            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            // The first min(count, MaxCounter) targets in list order get the buff.
            var maxTargetNum = Math.Min(param.listTarget.Count, data.MaxCounter);

            for (int i = 0; i < maxTargetNum; ++i)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[i].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);
            }

            return base._CmplEffect(data, param);
        }
    }
}
