/*
 * Game state for GAME_STATE_MATCH_WAIT that shows the MatchWaitPanel when entered. On leaving for
 * any state, it runs the base OnExit and then hides the panel.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;
using selneRo.Project.UIScript;

namespace selneRo.Project.UIScript
{
    public class MatchWaitView : GameBaseState
    {
        public MatchWaitView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_MATCH_WAIT; }
        }
        public override void OnEnter(GameState lastState)
        {

            // Shown whatever state is passed in lastState.
            PlayerUIManager.UIManager.Instance.GetPanel<MatchWaitPanel>(UIDefine.MatchWaitPrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
			PlayerUIManager.UIManager.Instance.GetPanel<MatchWaitPanel>(UIDefine.MatchWaitPrefab).Hide();
        }

        
    }
}
