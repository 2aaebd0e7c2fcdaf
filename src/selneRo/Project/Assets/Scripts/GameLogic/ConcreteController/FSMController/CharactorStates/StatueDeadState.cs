/*
 * Hands out pooled death states for statues, with the animation name bound on each fetch. The
 * state keeps the tower death handling and adds a helper that shows either the intact or the
 * destroyed child model. Dispose does its own recycling, so the instance goes back to the statue
 * pool.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine;
using xGameEngine.Audio;
using xGameEngine.FX;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class StatueDeadStatePool : TPoolClass<StatueDeadState>
    {
        public static StatueDeadState AutoCreate(string strAnimName)
        {
            StatueDeadState pState = TPoolClass<StatueDeadState>.AutoCreate();
            // Init runs after every fetch, so a reused instance is rebound to the name passed in.
            pState.Init(strAnimName);
            return pState;
        }
    }
    /// <summary>
    /// Tower death behaviour reused for statues; switches between the intact and destroyed models.
    /// </summary>
    public class StatueDeadState : TowerDeadState
    {
        public StatueDeadState()
            : base()
        {
        }

        public override void Dispose(bool bShouldRecycle)
        {
            // Passing false keeps TowerDeadState from recycling this object into the tower pool;
            // the call below sends it to the statue pool instead.
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<StatueDeadState>.Recycle(this);
            }
        }

        /// <summary>
        /// True shows the intact model and hides the destroyed one, false does the reverse; a
        /// missing child is skipped.
        /// </summary>
        protected void _EnableGraphics(bool relive)
        {
            // m_context must be set before this call, since its transform is read without a null
            // check.
            if (relive)
            {
                if (m_context.transform.FindChild("shenxiang_01") != null)
                {
                    m_context.transform.FindChild("shenxiang_01").gameObject.SetActive(true);
                }
                if (m_context.transform.FindChild("shenxiang_01_d") != null)
                {
                    m_context.transform.FindChild("shenxiang_01_d").gameObject.SetActive(false);
                }
            }
            else
            {
                if (m_context.transform.FindChild("shenxiang_01") != null)
                {
                    m_context.transform.FindChild("shenxiang_01").gameObject.SetActive(false);
                }
                if (m_context.transform.FindChild("shenxiang_01_d") != null)
                {
                    m_context.transform.FindChild("shenxiang_01_d").gameObject.SetActive(true);
                }
            }
        }
    }
}
