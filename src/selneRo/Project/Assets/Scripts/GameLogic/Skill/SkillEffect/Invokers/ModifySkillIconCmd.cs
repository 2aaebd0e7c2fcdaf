/*
 * Sets the displayed icon of one skill on the raiser. Param 0 is the skill ID, and param 1 is the
 * icon value written into the skill model's CurSkillIcon.
 */
using System;
using System.Linq;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameEngine.FX;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class ModifySkillIconCmd : AutoSkillEffectInvokerCmd<ModifySkillIconCmd>
    {
        /// <summary>
        /// 是否要调用
        /// </summary>
        /// <param name="data"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        protected override bool _ShouldInvoker(xGameData.SkillEffect.SkillEffectData data, DataManager.SkillParam param)
        {
            // The effect always runs.
            return true;
        }


        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                // With no targets, the raiser is appended to the caller's target list.
                param.listTarget.Add(param.raiser);
            }

            int skillId = data.GetParam(0);
            int skillIcon = data.GetParam(1);

            // Skill IDs below 1, and skills the raiser does not have, return false without calling
            // the base. The change is made on the raiser whatever the target list holds.
            if (skillId < 1)
            {
                // nothing to do with wrong skill index
                return false;
            }

            var skillModel = param.raiser.GetSkillModelBySkillID(skillId);
            if (skillModel == null)
            {
                return false;
            }

            skillModel.CurSkillIcon.Value = skillIcon;

            return base._CmplEffect(data, param);
        }

    }
}
