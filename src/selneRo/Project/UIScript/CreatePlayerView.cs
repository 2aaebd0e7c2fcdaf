/*
 * A game state for player creation: entering shows the master-creation panel that UIManager
 * fetches by its prefab, and exiting hides that same panel.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using PlayerUIManager;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// 构造玩家信息界面(包括构造向导，角色选择界面等)
    /// </summary>
    public class CreatePlayerView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.CREATE_PLAYER_VIEW; }
        }

        /// <summary>
        /// lastState is ignored, so the panel is shown on every entry, whatever state came before.
        /// </summary>
        public override void OnEnter(GameState lastState)
        {
            UIManager.Instance.GetPanel<CreateMasterPanel>(UIDefine.CreateMasterPrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            // The base exit logic runs before the creation panel is hidden.
            base.OnExit(nextState);
            UIManager.Instance.GetPanel<CreateMasterPanel>(UIDefine.CreateMasterPrefab).Hide();
        }
    }
}
