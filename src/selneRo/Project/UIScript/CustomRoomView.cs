/*
 * Game state for the custom room screen. OnEnter shows CustomRoomPanel from its prefab path, and
 * OnExit hides it after the base exit. Both calls name the same path, so they look up the same
 * panel.
 */
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// The custom room the player has created or joined.
    /// </summary>
    public class CustomRoomView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.GAME_STATE_CUSTOM_ROOM; }
        }

        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<CustomRoomPanel>("UIPrefab/MainInterface/CustomRoom/CustomRoomPanel").Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            PlayerUIManager.UIManager.Instance.GetPanel<CustomRoomPanel>("UIPrefab/MainInterface/CustomRoom/CustomRoomPanel").Hide();
        }
    }
}
