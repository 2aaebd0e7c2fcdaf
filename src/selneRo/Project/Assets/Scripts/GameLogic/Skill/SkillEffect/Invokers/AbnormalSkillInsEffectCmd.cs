/*
 * Turns a skill effect into a timed get-hit abnormal state on up to MaxCounter living targets.
 * _CmplEffect throws when there is no raiser. It returns false, adding nothing, when the target
 * list is empty or the combat model is PVP. Each living target gets a hit animation name chosen
 * from its battle state, and the packed arguments go to AbnormalManager.RequestAddAbnormal. The
 * method then returns whatever the base _CmplEffect returns.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using xGameUtility;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    internal class AbnormalSkillInsEffectCmd : AutoSkillEffectInvokerCmd<AbnormalSkillInsEffectCmd>
    {
        public AbnormalSkillInsEffectCmd() { }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }
            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                return false;
            }

            // Only living targets count toward MaxCounter. The limit is checked after the
            // increment, so a MaxCounter of 0 or less still lets the first living target through.
            // For example, MaxCounter 2 with targets dead, alive, alive, alive affects the second
            // and third.
            int targetcount = 0;
            for (int i = 0; i < param.listTarget.Count; i++)
            {
                // 判断目标是否已被杀死
                if (!param.listTarget[i].Alive.Value)
                {
                    continue;
                }

                // 添加异常动作状态

                BattleStateController bsc = param.listTarget[i].GetController<BattleStateController>() as BattleStateController;

                // Stays empty when the target has no BattleStateController, so the request then
                // carries no animation name.
                string animName = "";
                if (bsc != null)
                {
                    // Targets in the BattleFight state get the battle-hit animation and all others
                    // the plain hit animation, both looked up by role ID and the target's
                    // animation index.
                    if (bsc != null && bsc.CurrentState == BattleStateController.BattleState.BattleFight)
                    {
                        animName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(param.listTarget[i].staticData.RoleID, CharactorAnimType.AnimBattleHit, param.listTarget[i].AnimationIndex.Value);
                    }
                    else
                    {
                        animName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(param.listTarget[i].staticData.RoleID, CharactorAnimType.AnimHit, param.listTarget[i].AnimationIndex.Value);
                    }
                }

                LevelUtility.AddAbnormalArgs buffargs = TEventArgs<LevelUtility.AddAbnormalArgs>.AutoCreate();
                buffargs.instEffect = SkillEffectDataDefine.EInstEffectType.INSTEFF_ABNORMALSKILL;
                buffargs.Abnormal = AbnormalActionDefine.AbnormalType.ABL_GETHIT;
                // The parameter is read as milliseconds and converted to fractional seconds,
                // e.g. 2500 gives 2.5.
                buffargs.fMaxTime = data.GetParam(0) / 1000f;

                buffargs.animName = animName;

                buffargs.AttackID = param.raiser.InstanceID;
                buffargs.skillparam = param;


                xGameUtility.TSingleton<AbnormalManager>.GetInstance().RequestAddAbnormal(param.listTarget[i], buffargs);

                targetcount++;

                if (targetcount >= data.MaxCounter)
                    break;
            }

            // What happened in the loop does not change the return value, which comes from the
            // base class.
            return base._CmplEffect(data, param);
        }
    }
}
