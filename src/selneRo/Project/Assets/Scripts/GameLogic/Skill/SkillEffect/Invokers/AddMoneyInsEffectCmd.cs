/*
 * Adds the money amount in parameter 0 to the team statistics of each of the first MaxCounter
 * targets. For targets on the player's team, it also adds the same amount to the reward coin count
 * in the current combat report. Money is added once per target, not once per team, so two targets
 * on the same team add it twice.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    // 被动技能的效果
    internal class AddMoneyInsEffectCmd : AutoSkillEffectInvokerCmd<AddMoneyInsEffectCmd>
    {
        public AddMoneyInsEffectCmd() { }

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (null == param.raiser)
                throw new System.ArgumentNullException("Need raise DynamicActor got null");

            if (param.listTarget.Count <= 0)
                return false;

            TeamStatics teamStatics;

            // Capped by list size and MaxCounter, e.g. 4 targets with MaxCounter 2 gives 2. A
            // MaxCounter of zero or less adds no money, yet base._CmplEffect still runs.
            int targetcount = Math.Min(param.listTarget.Count, data.MaxCounter);

            for(int i = 0; i < targetcount; i++)
            {
                // A team without statistics gets no money, and nothing is logged.
                if (xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetTeamStatics(param.listTarget[i].TeamID, out teamStatics))
                {
                    // A negative parameter lowers the money, and no floor is applied here.
                    teamStatics.m_Money.Value = teamStatics.m_Money.Value + data.GetParam(0);
                 
                    //加钱
                    if (param.listTarget[i].TeamID == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                    {
                        // Reward coins are only counted when a combat report exists; team money is
                        // raised either way.
                        if (xGameUtility.TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData != null)
                        {
                            xGameUtility.TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)LevelUtility.ECombatStatisticsType.COMBAT_REWARD_COIN,
                                (int iCurrentMoney) => { return iCurrentMoney + data.GetParam(0); });
                        }
                    }
                }
            }
            return base._CmplEffect(data, param);
        }
    }
}
