/*
 * Registers the effect as a buff on up to MaxCounter targets and, through the static Process,
 * turns a hit into fixed real damage. Process checks that the effect data, attacker and defender
 * exist and that the defender can be attacked. It then replaces the damage with effect param 0 and
 * marks it as real damage.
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

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// buff keep damage
    /// </summary>
    class BuffRealDamageCmd : AutoSkillEffectInvokerCmd<BuffRealDamageCmd>
    {
        public BuffRealDamageCmd()
        {
        }

        /// <summary>
        /// Each failed check logs a warning and returns false without touching info, so its
        /// original damage and type stay as they were.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData data = null;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                DevDebug.LogWarning(string.Format("Process RealDamage buff skill damage failed {0}, fail to find data", info.iSourceID));
                return false;
            }

            DynamicCharactor attackRole = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (attackRole == null)
            {
                DevDebug.LogWarning("Fail to find attacker " + info.iAttackID);
                return false;
            }

            DynamicCharactor cureRole = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (cureRole == null)
            {
                DevDebug.LogWarning("Fail to find defencer " + info.iDefencerID);
                return false;
            }

            if (!CharactorHelper.ActorCanBeAttack(cureRole, true, info.iSourceID))
            {
                DevDebug.LogWarning("attacker can not be attack " + info.iDefencerID);
                return false;
            }
            // The incoming damage is discarded. Whatever info.iDamage held, it becomes param 0
            // (for example 50), and no attacker or defender stat is read.
            info.iDamage = data.GetParam(0);
            info.eSourceIDType = EDamageType.REAL_DAMAGE;

            return true;
        }

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            // An empty list returns false without the base call.
            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            // With 3 targets and a MaxCounter of 2, only the first two in list order receive the
            // buff.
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
