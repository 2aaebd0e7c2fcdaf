/*
 * Changes the owner's appearance while the buff lasts. When data param 1 is 0, it scales the
 * owner's transform by param 0 as a percentage. For example, 150 turns a scale of (1,1,1) into
 * (1.5,1.5,1.5). Any other value hides the owner's first SkinnedMeshRenderer instead. Start
 * applies the change and saves the original scale. Update keeps the renderer hidden each frame and
 * undoes the change when the buff becomes invalid or its duration runs out.
 */
using System;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffAction21604 : DynamicActorBuff
    {
        float m_fCurCD;
        /// <summary>
        /// The owner's scale before Start, written back when the buff ends.
        /// </summary>
        private Vector3 m_Scale = Vector3.zero;
        private bool bZoomEffect = true;
        private Transform contextTrans;
        /// <summary>
        /// A one-slot array, so indexing [0] is valid even before Start fills it.
        /// </summary>
        private SkinnedMeshRenderer[] mRenderer = new SkinnedMeshRenderer[1];
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_INVALID)
            {
                // An invalid buff restores whichever change Start made.
                if (bZoomEffect)
                {
                    if (contextTrans != null)
                        contextTrans.localScale = m_Scale;
                }
                else
                {
                    if (mRenderer[0] != null)
                        mRenderer[0].enabled = true;
                }
                return;
            }

            m_fCurLastTime += fElpaseTime;

            // The renderer is disabled again every frame, overriding anything that re-enabled it
            // meanwhile.
            if (!bZoomEffect)
            {
                if (mRenderer[0] != null)
                    mRenderer[0].enabled = false;
            }

            // A duration of zero or less never expires. On expiry the change is undone before the
            // state becomes STOP.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                if (bZoomEffect)
                {
                    if (contextTrans != null)
                        contextTrans.localScale = m_Scale;
                }
                else
                {
                    if (mRenderer[0] != null)
                        mRenderer[0].enabled = true;
                }
                State = BuffState.EBS_STOP;
                
                // Runs the base update a second time, now with the STOP state set.
                base.Update(fElpaseTime);
                return;
            }

            m_fCurCD += fElpaseTime;

            if (m_fCurCD >= m_param.fCDTime)
            {
                m_fCurCD = 0f;
            }
        }
        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }

            _Reset();
            // Param 0 is a percentage: 100 keeps the size and 50 halves it.
            float fValue = Data.GetParam(0) / 100f;
            // Param 1 equal to 0 selects scaling; any other value selects hiding.
            bZoomEffect = Data.GetParam(1) == 0;
            if (bZoomEffect)
            {
                contextTrans = Context.transform;
                m_Scale = contextTrans.localScale;
                contextTrans.localScale = m_Scale * fValue;
            }
            else
            {              
                // An owner with no SkinnedMeshRenderer gets a one-slot array so indexing [0] stays valid.
                mRenderer = Context.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                if (mRenderer.Length == 0)
                    mRenderer = new SkinnedMeshRenderer[1];
                if (mRenderer[0] != null)
                    mRenderer[0].enabled = false;
            }  
            return true;
        }

        public override void Stop()
        {
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffAction21604();
        }

        /// <summary>
        /// Clearing contextTrans means any later scale restore in Update finds null and leaves the
        /// scale as it is.
        /// </summary>
        void _Reset()
        {
            m_fCurCD = 0f;
            m_fCurLastTime = 0f;
            contextTrans = null;
        }
        /// <summary>
        /// Only the duration restarts; the scale or hidden renderer stays applied.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
        }
    }
}
