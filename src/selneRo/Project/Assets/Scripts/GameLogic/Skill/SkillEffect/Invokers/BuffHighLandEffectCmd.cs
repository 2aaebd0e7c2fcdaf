/*
 * Applies a skill effect as a timed buff on each target up to the effect's counter limit. It
 * differs from the plain buff registration only in setting the buff's lasted time from the effect
 * data before registering it.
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
    /// <summary>
    /// 增益或减益效果-high land
    /// </summary>
    class BuffHighLandEffectCmd : AutoSkillEffectInvokerCmd<BuffHighLandEffectCmd>
    {
        public BuffHighLandEffectCmd()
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

            // Targets beyond MaxCounter are skipped; an empty list has already returned false
            // above.
            var maxTargetNum = Math.Min(param.listTarget.Count, data.MaxCounter);

            for (int i = 0; i < maxTargetNum; ++i)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[i].InstanceID, param.SkillSourceType,
                    param.SkillIntanceID);

                // Set on the freshly built parameter before AddBuff hands it to the manager, so
                // the buff is registered with the effect's ConsistTime as its lasted time rather
                // than whatever the constructor set.
                buffParam.fLastedTime = data.ConsistTime;

                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);
            }

            return base._CmplEffect(data, param);
        }
    }
}
