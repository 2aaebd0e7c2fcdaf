/*
 * Records a switch to another hero on the raiser's team after checking that the first target is a
 * living hero and not already the team's active hero. The accepted target's id is kept in
 * m_targetActorID, and the base class result is returned.
 */
using System;
using xGameUtility;
using xGameData.SkillEffect;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class SwitchHeroInstEffectCmd : AutoSkillEffectInvokerCmd<SwitchHeroInstEffectCmd>
    {
        /// <summary>
        /// -1 means no switch is recorded; once it is set, the first check makes every later call
        /// on this instance return false, since nothing here resets it.
        /// </summary>
        int m_targetActorID = -1;
        public SwitchHeroInstEffectCmd()
        {
        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (m_targetActorID != -1) { return false; }
            // An empty target list or a null first target throws instead of returning false.
            if (param.listTarget.Count <= 0) { throw new ArgumentException("Need actor got null"); }
            if (null == param.listTarget[0]) { throw new ArgumentException("Need actor got null"); }
            if (param.listTarget[0].InstanceID == m_targetActorID) { return false; }
            if (null == param.raiser) { throw new System.ArgumentNullException(string.Format("Need raiser")); }
            if (param.listTarget[0].staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ECRT_HERO)
            {
                DevDebug.LogError(string.Format("target {0} is not hero {1}", param.listTarget[0].InstanceID, param.listTarget[0].staticData.RoleType));
                return false;
            }
            // A negative id from the level manager returns false before anything is recorded.
            int oldActId = TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetTeamActiveHeroID(param.raiser.TeamID);
            if (oldActId < 0) { return false; }
            if (param.listTarget[0].InstanceID == oldActId) { return false; }
            if (!param.listTarget[0].Alive.Value) { return false; }
            m_targetActorID = param.listTarget[0].InstanceID;
            DynamicCharactor oldDC = DynamicCharactorMgr.GetInstance().FindCharactor(oldActId);
            if (null != oldDC)
            {
            }

            return base._CmplEffect(data, param);
        }

    }

}
