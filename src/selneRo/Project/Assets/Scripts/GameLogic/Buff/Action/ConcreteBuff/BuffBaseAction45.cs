/*
 * Keeps one of the owner's skills off cooldown while the buff lasts, then puts it on a full
 * cooldown when the buff ends. Start finds the skill named by param 0 among the owner's extra-data
 * skill IDs, computes its cooldown reduced by an attribute, and subscribes to skill key events.
 * Each frame, Update zeroes any cooldown above 0.5 s and drives the race CD countdown. The buff
 * ends on its lasted time or after a number of uses counted by _OnUseSkillSucess. Stop
 * unsubscribes and applies the stored cooldown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData.Charactor;


namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// 45buff 每创击xx次 让技能进入冷却
    /// </summary>
    public class BuffBaseAction45 : DynamicActorBuff
    {
        /// <summary>
        /// Model of the skill kept off cooldown. It is null when the skill was not found, which
        /// makes Update return early and Stop leave cooldowns alone.
        /// </summary>
        HeroSkillModel m_CurSkillMode;
        int m_Counter;
        /// <summary>
        /// Param 1, raised to at least 1.
        /// </summary>
        int m_MaxCount;
        /// <summary>
        /// Cooldown in seconds set in Stop. It keeps 50 when the model has no level model, and
        /// _Reset does not change it.
        /// </summary>
        float m_SkillCdTime = 50f;
        xGameData.Skill.SkillLevel m_skillLvMode = null;
        /// <summary>
        /// True when param 2 equals 1; the race CD then counts down from the level's RaceCDTime
        /// instead of the lasted time.
        /// </summary>
        bool bSpecialCD = false;
        List<int> m_listTmp = new List<int>();
        public override void Update(float fElpaseTime)
        {

            base.Update(fElpaseTime);

            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            if (m_CurSkillMode == null)
            {
                return;
            }
            m_fCurLastTime += fElpaseTime;


            // Cooldowns of 0.5 s or less are left running.
            if (m_CurSkillMode.cdTime > 0.5f)
            {
                m_CurSkillMode.cdTime = 0;
                m_CurSkillMode.CurReleaseTime.Value = 0;
            }
            if (m_skillLvMode != null && m_skillLvMode.RaceCDTime > 0)
            {
                if (bSpecialCD)
                {
                    // RaceCDTime is in ms: 3000 ms with 1.2 s elapsed shows 1.8.
                    m_CurSkillMode.CurrRaceCDTime.Value = (m_skillLvMode.RaceCDTime / 1000f) - m_fCurLastTime;
                }
                else
                {
                    // Shows the time left in the buff: a lasted time of 10 s with 4 s elapsed
                    // shows 6.
                    m_CurSkillMode.CurrRaceCDTime.Value = m_param.fLastedTime - m_fCurLastTime;
                }
            }
            // A lasted time of 0 or less means only the use count can end the buff.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }
        }


        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            _Reset();

            m_listTmp.Clear();

            // The predicate accepts every key, so m_listTmp receives all skill IDs in the owner's
            // static extra data.
            Context.staticData.GetKeyExtraDataByFun(
                delegate(int value)
                {
                    return true;
                }, m_listTmp);
            for (int i = 0; i < m_listTmp.Count; i++ )
            {
                int skillID = m_listTmp[i];

                HeroSkillModel mode = Context.GetSkillModelBySkillID(skillID);
                if (mode == null)
                {
                    continue;
                }
                // Only the first ID equal to param 0 that has a model is used.
                if (Data.GetParam(0) == skillID)
                {

                    int UpdateValue = 0;
                    Context.DynamicData.GetValue((int)CharactorAttributeType.ECAT_ACCURATERECOVER, out UpdateValue);
                    float UpdateRadio = UpdateValue / 100f;

                    if (mode.LevelModel != null)
                    {
                        // CDTime is in ms and is cut by the recover attribute as a percent: 10000
                        // ms with a value of 20 gives 10 * 0.8 = 8 s.
                        m_SkillCdTime = (((mode.LevelModel.CDTime) / 1000f)) * (1-UpdateRadio);
                    }
                   

                    m_CurSkillMode = mode;
                    m_skillLvMode = TSingleton<SkillDataManager>.GetInstance().GetSkillLevelModel(skillID, mode.level.Value);
                    if (mode.cdTime > 0)
                    {
                        mode.cdTime = 0;
                        m_CurSkillMode.CurReleaseTime.Value = 0;
                    }
                    break;
                }
            }
            m_listTmp.Clear();
            // A param of 0 or below is raised to 1.
            m_MaxCount =Math.Max(1, Data.GetParam(1));
            // Subscribed even when the skill was not found.
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_KEY, _OnUseSkillSucess);

            bSpecialCD = Data.GetParam(2) == 1;
            return true;
        }

        public override void Stop()
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_KEY, _OnUseSkillSucess);

            if (m_CurSkillMode != null)
            {
                // The stored cooldown is applied even when the buff ended by time.
                m_CurSkillMode.cdTime = m_SkillCdTime;
                m_CurSkillMode.CurReleaseTime.Value = 0;
            }
            _Reset();
            base.Stop();
        }
        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction45();
        }

        void _OnUseSkillSucess(object sender, EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;
            if (actor == null || Context == null)
            {
                return;
            }
            if (actor.InstanceID != Context.InstanceID)
            {
                return;
            }

            UseSkillSuccessArgs args = e as UseSkillSuccessArgs;
            if (args == null || args.SkillID == 0)
            {
                return;
            }
            if (args.SkillID != Data.GetParam(0))
            {
                return;
            }
            m_Counter++;
            // Stops on use number m_MaxCount - 1. A count of 3 ends after the second use, and a
            // count of 1 or 2 ends after the first.
            if (m_Counter >=m_MaxCount-1)
            {
                State = BuffState.EBS_STOP;
            }

        }

        /// <summary>
        /// Resets the uses and elapsed time but keeps the skill model.
        /// </summary>
        protected override void _Restart()
        {
            m_Counter = 0;
            m_fCurLastTime = 0f;
        }

        void _Reset()
        {
            m_Counter = 0;
            m_fCurLastTime = 0f;
            m_CurSkillMode = null;
        }
    }
}
