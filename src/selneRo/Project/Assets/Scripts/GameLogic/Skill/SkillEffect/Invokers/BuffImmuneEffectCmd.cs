/*
 * Buffs only targets on the raiser's own team. It walks the whole target list and stops once the
 * effect's counter limit of buffs has been added.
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


namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class BuffImmuneEffectCmd : AutoSkillEffectInvokerCmd<BuffImmuneEffectCmd>
    {
        public BuffImmuneEffectCmd()
		{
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

            int TargetNums = 0;

            for (int i = 0; i < param.listTarget.Count; ++i)
            {
                // Targets on another team are skipped without counting, so the limit counts only
                // buffs actually added. With targets [enemy, ally, ally, ally] and a MaxCounter of
                // 2, the first two allies get the buff.
                if( param.listTarget[i].TeamID != param.raiser.TeamID )
                    continue;

                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[i].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);

                ++TargetNums;
                // The check runs after the increment, so a MaxCounter of zero or less still lets
                // one buff through before breaking.
                if (TargetNums >= data.MaxCounter)
                    break;
            }

            return base._CmplEffect(data, param);
        }
    }
}
