namespace selneRo.Project.UIScript
{
    using Assets.Scripts.GameStates;
    

    // <summary>
    // Class PlayerView.
    // </summary>
    public class PlayerView : GameBaseState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerView" /> class.
        /// </summary>
        public PlayerView()
        {
        }

        /// <summary>
        /// Gets the state type.
        /// </summary>
        /// <value>The state type.</value>
        public override GameState StateType
        {
            get { return GameState.GAME_STATE_PLAYER; }
        }

        /// <summary>
        /// Shows the player info panel, and OnExit hides it after the base call.
        /// </summary>
        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<PlayerInfoPanel>(UIDefine.PlayerInfoPrefab).Show();
        }

        /// <summary>
        /// Called on exit.
        /// </summary>
        /// <param name="nextState">Next state.</param>
        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
			PlayerUIManager.UIManager.Instance.GetPanel<PlayerInfoPanel>(UIDefine.PlayerInfoPrefab).Hide();
        }
    }
}
