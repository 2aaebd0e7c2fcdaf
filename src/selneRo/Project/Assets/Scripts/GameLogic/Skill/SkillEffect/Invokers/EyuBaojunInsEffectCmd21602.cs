/*
 * Holds two paths of one skill effect. _CmplEffect computes a damage value for each target from a
 * base parameter plus a percentage of one of the raiser's stats, then submits it to
 * CombatStrategy.RequestDamage tagged with this effect's data id. Process takes a DamageInfo,
 * looks up the effect data by its iSourceID and applies the damage as AD, AP or real damage. It
 * then heals the attacker by a capped percentage of that damage, with the percentage depending on
 * whether the defender is a hero or a mob. Process fills a single static HealParam on every call.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using UnityEngine;
    using selneRo;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
    using selneRo.Project.Assets.Scripts.GameLogic;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using selneRo.Project.Assets.Scripts.LevelScript;
    using xGameData.Charactor;
    using xGameUtility;
    using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

    internal class EyuBaojunInsEffectCmd21602 : AutoSkillEffectInvokerCmd<EyuBaojunInsEffectCmd21602>
    {
        /// <summary>
        /// One HealParam object serves every call to Process and every instance. Process rewrites
        /// each field it relies on before requesting the heal.
        /// </summary>
        private static HealParam m_healParam = new HealParam();

        /// <summary>
        /// Sets the type and method on the shared static object. Process sets them again, so the
        /// order of construction and processing does not matter.
        /// </summary>
        public EyuBaojunInsEffectCmd21602()
        {
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
        }
        
        public static bool Process(LevelUtility.DamageInfo info)
        {
            xGameData.SkillEffect.SkillEffectData data;
            // Any failed lookup logs an error and returns false before any damage or heal is
            // applied.
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                DevDebug.LogError($"Skill effect {info.iSourceID} : fail to find data");
                return false;
            }
            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (attacker == null)
            {
                DevDebug.LogError("Fail to find attacker " + info.iAttackID);
                return false;
            }
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (defencer == null)
            {
                DevDebug.LogError("Fail to find defencer " + info.iDefencerID);
                return false;
            }

            // Parameter 0 picks the damage kind: 1 is AD, 2 is AP and 3 is real damage. Any other
            // value is rejected.
            int damageType = data.GetParam(0);
            bool damageApplied = false;
            if (damageType == 1)
            {
                damageApplied = DirectADInstEffectCmd.ProcessAD(info, 0, info.iDamage, 0, 0);
            }
            else if (damageType == 2)
            {
                damageApplied = DirectAPInstEffectCmd.ProcessAP(info, 0, info.iDamage, 0, 0);
            }
            else if (damageType == 3)
            {
                damageApplied = RealDamageInstEffectCmd.ProcessRealDamage(info, info.iDamage);
            }
            else
            {
                DevDebug.LogError($"Skill effect {info.iSourceID} : parameter is incorrect");
                return false;
            }

            // Healing needs positive damage and a living attacker. The return value still reflects
            // only the damage call.
            if ((info.iDamage > 0) && attacker.Alive.Value)
            {
                int healValue = 0;
                // Heroes use parameter 4 and mobs use parameter 5 as a percentage, while other
                // role types give 0 and get no heal. Example: damage 500 at 20 gives 100, and a
                // parameter 6 cap of 80 then lowers it to 80.
                if (defencer.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO)
                {
                    healValue = (int)(info.iDamage * data.GetParam(4) / 100.0f);
                }
                else if (defencer.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MOB)
                {
                    healValue = (int)(info.iDamage * data.GetParam(5) / 100.0f);
                }

                if (healValue > data.GetParam(6))
                {
                    healValue = data.GetParam(6);
                }
                // A result of 0 or less, including one caused by a cap of 0 or less, returns true
                // without a heal.
                if (healValue <= 0)
                {
                    return true;
                }

                m_healParam.healType = HealParam.HealType.HP;
                m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
                m_healParam.healValue = healValue;
                m_healParam.healMaxValue = m_healParam.healValue;
                m_healParam.raiser = attacker;
                m_healParam.healTarget = attacker;
                m_healParam.skillEffectId = info.iSourceID;
                TSingleton<CombatStrategy>.GetInstance().RequestHeal(m_healParam);
            }

            return damageApplied;
        }

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }
            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            int index = 0;
            // At most MaxCounter targets are hit. A bad scale parameter returns false partway
            // through, after earlier targets have already had their damage requested.
            int count = System.Math.Min(param.listTarget.Count, data.MaxCounter);
            while (index < count)
            {
                int iDamage = 0;
                int originalDamage = data.GetParam(1);
                int damageScale = data.GetParam(2);
                int damageRatio = data.GetParam(3);
                DynamicCharactor attacker = param.raiser;
                DynamicCharactor defencer = param.listTarget[index];

                // Damage is parameter 1 plus parameter 3 percent of the raiser's stat
                // (ACTORDATA2401 for scale 1, ACTORDATA2411 for scale 2), using integer division.
                // Example: base 100, stat 300 and ratio 50 give 100 + 150 = 250. A stat that
                // cannot be read stays 0, which leaves only the base.
                if (damageScale == 1)
                {
                    int iAttack = 0;
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ACTORDATA2401, out iAttack);
                    iDamage = originalDamage + ((iAttack * damageRatio) / 100);
                }
                else if (damageScale == 2)
                {
                    int iMaxMagic = 0;
                    attacker.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ACTORDATA2411, out iMaxMagic);
                    iDamage = originalDamage + ((iMaxMagic * damageRatio) / 100);
                }
                else
                {
                    DevDebug.LogError("PercentDamageInstEffectCmd: parameter is wrong");
                    return false;
                }

                // Each target gets its own DamageInfo from TEventArgs.AutoCreate.
                LevelUtility.DamageInfo info = TEventArgs<LevelUtility.DamageInfo>.AutoCreate();
                info.iAttackID = param.raiser.InstanceID;
                int level = 1;
                param.raiser.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ACTORDATA2004, out level);

                info.iAttackTeamID = param.raiser.TeamID;
                info.eAttackerType = (int) param.raiser.staticData.RoleType;
                info.iDefencerID = defencer.InstanceID;
                level = 1;
                defencer.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ACTORDATA2004, out level);
                info.iDefencerTeamID = defencer.TeamID;
                info.eDefencerType = (int) defencer.staticData.RoleType;
                info.eSourceType = LevelUtility.EDamageSourceType.EDST_SKILL;
                info.iSourceSkillID = param.SkillSourceType;
                // iSourceID holds this effect's data id and iSourceSkillID holds the raiser's
                // skill source type. The damage is labelled AP_DAMAGE whatever the scale.
                info.iSourceID = data.ID;

                info.iDamage = iDamage;
                info.eSourceIDType = LevelUtility.EDamageType.AP_DAMAGE;
                TSingleton<CombatStrategy>.GetInstance().RequestDamage(info);

                ++index;
            }

            return base._CmplEffect(data, param);
        }
    }
}
