/*
 * Game state for creating a custom room. Entering it shows CreateRoomPanel, loaded through
 * UIManager by its prefab path. Leaving it runs the base exit and then hides the panel. Both
 * methods must use the same path string to reach the same panel.
 */
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Custom room creation screen; its return button goes back to the room list.
    /// </summary>
    public class CreateRoomView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.GAME_STATE_CREATE_ROOM; }
        }

        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<CreateRoomPanel>("UIPrefab/MainInterface/CustomRoom/CreateRoomPanel").Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            PlayerUIManager.UIManager.Instance.GetPanel<CreateRoomPanel>("UIPrefab/MainInterface/CustomRoom/CreateRoomPanel").Hide();
        }
    }
}
