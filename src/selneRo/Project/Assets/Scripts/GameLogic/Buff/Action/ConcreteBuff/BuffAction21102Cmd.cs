/*
 * Provides a skill-effect command that adds one buff per target through CharactorBuffActionMgr,
 * stamped with the raiser's ID, role type and team.
 */
using System;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffAction21102Cmd : AutoSkillEffectInvokerCmd<BuffAction21102Cmd>
    {
        /// <summary>
        /// Throws when there is no raiser, because every buff needs its ID, role type and team. The
        /// loop builds a separate BaseBuffParam per target, and the base completion result is
        /// returned after all adds.
        /// </summary>
        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }
            for (int i = 0; i < param.listTarget.Count; ++i)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[i].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                TSingleton<CharactorBuffActionMgr>.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);
            }
            return base._CmplEffect(data, param);
        }
    }
}
