/*
 * Game state for GAME_STATE_PLAYER_DEPOT that shows the PlayerDepotPanel when entered. When left,
 * it runs the base OnExit and then hides the panel, regardless of the neighbouring states.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class PlayerDepotView : GameBaseState
    {        
        public PlayerDepotView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_PLAYER_DEPOT; }
        }

        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<PlayerDepotPanel>(UIDefine.PlayerDepotPrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
              // Hidden on every exit, whichever state comes next.
              PlayerUIManager.UIManager.Instance.GetPanel<PlayerDepotPanel>(UIDefine.PlayerDepotPrefab).Hide();
        }    
    }
}
