/*
 * Runs a skill effect when a character trigger fires. In PVP combat mode it does nothing and
 * reports success. Otherwise it aims a fresh skill parameter at the single target, with the
 * context character as raiser and the target's position as the location. It then hands the effect
 * ID in param to the effect invoker and returns that call's result.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;

using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.Buff.Action.ConcreteBuff;

namespace selneRo.GameLogic.CharactorEventTrigger.ConcreteActionProcesser
{
    /// <summary>
    /// 角色技能协处理器.
    /// </summary>
    class CharactorInvokeEffectActionProcesser : CharactorTriggerActionProcesser
    {
        /// <summary>
        /// 构造函数.
        /// </summary>
        public CharactorInvokeEffectActionProcesser()
        {
        }                
      
        /// <summary>
        /// 执行.
        /// </summary>
        protected override bool _CmpAction(Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor context, Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor target, int param)
        {
	        // The PVP check comes first, so in that mode no parameter is built and true is
	        // returned even though no effect ran.
	        if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
	        {
		        return true;
	        }
	        Project.Assets.Scripts.DataManager.SkillParam pSkillParam = Project.Assets.Scripts.DataManager.SkillParam.AutoCreate();        
            pSkillParam.listTarget.Add(target);
            pSkillParam.raiser = context;
            // The position is read from the target's transform when the trigger fires.
            pSkillParam.Targetloc = target.transform.position;
            // loc copies Targetloc, so the effect is placed on the target and not on the raiser.
            pSkillParam.loc = pSkillParam.Targetloc;
            return TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(param, pSkillParam);
        }
    }
}
