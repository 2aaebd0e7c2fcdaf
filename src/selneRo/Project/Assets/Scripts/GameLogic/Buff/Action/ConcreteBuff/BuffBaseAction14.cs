/*
 * Silences the buffed character's skills for as long as the buff runs. Start reads parameter 0.
 * Zero turns off the character's general skill-use state. Any other value collects skill indices
 * from parameters 1 to 9 and marks those skill models unusable. Update counts elapsed time and
 * moves to the stop state once a positive lasting time is reached. Stop turns skill use back on,
 * re-enables the models it recorded, and empties both lists through _Reset.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction14 : DynamicActorBuff
    {
        /// <summary>
        /// Silence mode from parameter 0: zero silences all skills through the character state, and
        /// any other value silences only the indices in m_SilenceList.
        /// </summary>
        private int m_SilenceType;
        /// <summary>
        /// Zero-based skill indices taken from parameters 1 to 9; a parameter of 3 becomes index 2,
        /// and a parameter of 0 is skipped as an empty slot.
        /// </summary>
        private List<int> m_SilenceList = new List<int>();
        /// <summary>
        /// Models actually disabled by _SetSkillState(false), kept so re-enabling touches exactly
        /// these models instead of looking the indices up again.
        /// </summary>
        private List<HeroSkillModel> m_SilenceModelList = new List<HeroSkillModel>();

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_UNACTIVE)
            {
                return;
            }

            m_fCurLastTime += fElpaseTime;
            // A lasting time of zero or less never expires through this check.
            if (m_param.fLastedTime > 0f
                && m_fCurLastTime >= m_param.fLastedTime)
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

            // Empties lists left from an earlier use of this instance, so indices from a previous
            // start are not added twice.
            _Reset();
            
            m_SilenceType = Data.GetParam(0);
            if (m_SilenceType == 0)
                Context.SetState((int)CharactorState.CS_CAN_SKILL, false); 
            else
            {
                for (int i = 1; i < 10; i++)
                {
                    if (Data.GetParam(i) == 0) continue;
                    m_SilenceList.Add(Data.GetParam(i) - 1);
                }
            }
            _SetSkillState(false);

            return true;
        }

        public override void Stop()
        {
            if (Context != null)
            {
                Context.SetState((int)CharactorState.CS_CAN_SKILL, true); 
                _SetSkillState(true);
            }
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction14();
        }

        /// <summary>
        /// With false, looks up each silenced index, skips missing models, disables the rest and
        /// records them. With true, re-enables only the recorded models. Returns without change if
        /// the character is not valid.
        /// </summary>
        protected void _SetSkillState(bool state)
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }
            if (!state)
            {
                for (int i = 0; i < m_SilenceList.Count; i++)
                {
                    HeroSkillModel model = Context.GetSkillModelByIndex(m_SilenceList[i]);
                    if (model == null)
                        continue;
                    model.IsCanUse.Value = state;
                    m_SilenceModelList.Add(model);
                }
            }
            else
            {
                for (int i = 0; i < m_SilenceModelList.Count; i++)
                {
                    if (m_SilenceModelList[i] == null)
                        continue;
                    m_SilenceModelList[i].IsCanUse.Value = state;
                }
            }
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
        }

        private void _Reset()
        {
            m_SilenceList.Clear();
            m_SilenceModelList.Clear();
            m_fCurLastTime = 0f;
            m_SilenceType = 0;
        }
    }
}
