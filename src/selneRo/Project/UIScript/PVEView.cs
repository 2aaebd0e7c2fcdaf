/*
 * Game state for GAME_STATE_PVE that shows the PVERoomPanel when entered. On leaving, it runs the
 * base OnExit and then hides the panel, whichever state is next.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class PVEView : GameBaseState
    {        
        public PVEView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_PVE; }
        }

        public override void OnEnter(GameState lastState)
        {
            // The previous state does not change what is shown.
            PlayerUIManager.UIManager.Instance.GetPanel<PVERoomPanel>(UIDefine.PVERoomPrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
			PlayerUIManager.UIManager.Instance.GetPanel<PVERoomPanel>(UIDefine.PVERoomPrefab).Hide();
        }
    }
}
