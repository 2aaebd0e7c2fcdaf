using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// List of custom rooms to join, or to go on to create one.
    /// </summary>
    public class RoomListView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.GAME_STATE_ROOMLIST; }
        }

        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<RoomListPanel>("UIPrefab/MainInterface/CustomRoom/RoomListPanel").Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            PlayerUIManager.UIManager.Instance.GetPanel<RoomListPanel>("UIPrefab/MainInterface/CustomRoom/RoomListPanel").Hide();
        }
    }
}
