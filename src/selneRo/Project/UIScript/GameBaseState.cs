/*
 * Abstract base for the screen states driven by GameStateManager. Each subclass reports its
 * GameState. The manager calls OnExit on the old state, then OnPreEnter and OnEnter on the new
 * one, and calls Update on each tick while the state is current.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public abstract class GameBaseState
    {
        private NGUIBasePanel mWaitPanel = null;
        public abstract GameState StateType { get; }

        protected GameBaseState()
        {
        }

        /// <summary>
        /// Fetched lazily through _RegisterWaitPanel; a null result is not cached, so the hook is
        /// asked again on every read.
        /// </summary>
        public NGUIBasePanel WaitPanel
        {
            get
            {
                if (null == mWaitPanel) {
                    mWaitPanel = _RegisterWaitPanel();
                }
                return mWaitPanel;
            }
        }

        public virtual void OnPreEnter(GameState lastState)
        {

        }

        public virtual void OnEnter(GameState lastState)
        {

        }

        public virtual void OnExit(GameState nextState)
        {

        }

        public virtual void Update()
        {

        }

        protected virtual NGUIBasePanel _RegisterWaitPanel()
        {
            return null;
        }

        protected static NGUIBasePanel _GetWaitPanel<T>() where T : NGUIBasePanel
        {
            return PlayerUIManager.UIManager.Instance.GetPanelWithType<T>();
        }
    }
}
