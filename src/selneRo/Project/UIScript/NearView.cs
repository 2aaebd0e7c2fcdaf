/*
 * Game state for GAME_STATE_NEAR that shows the LocalPanel on entry. On exit it hides the
 * LocalPanel and, if a LocalRoomPanel can be found by type, hides that too.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class NearView : GameBaseState
    {        
        public NearView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_NEAR; }
        }

        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<LocalPanel>(UIDefine.LocalPrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            PlayerUIManager.UIManager.Instance.GetPanel<LocalPanel>(string.Empty).Hide();
            // The type lookup guards the second hide, so it only runs when such a panel is
            // present.
            if (PlayerUIManager.UIManager.Instance.GetPanelWithType<LocalRoomPanel>() != null)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<LocalRoomPanel>(string.Empty).Hide();
            }
        }
    }
}
