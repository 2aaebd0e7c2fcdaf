using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Store screen. StorePanel opens on the page StorePanelJumpMgr names, and its return button goes
    /// back to StorePanelJumpMgr.QuitJumpState.
    /// </summary>
    public class StoreView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.GAME_STATE_STROE; }
        }

        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<StorePanel>("UIPrefab/MainInterface/Store/StorePanel").Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            PlayerUIManager.UIManager.Instance.GetPanel<StorePanel>("UIPrefab/MainInterface/Store/StorePanel").Hide();
        }
    }
}
