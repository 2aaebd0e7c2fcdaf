/*
 * Game state for the suggestion screen. Entering it shows the UserSuggestPanel loaded from
 * UIDefine.SuggestPanelPrefab, and leaving it hides that same panel.
 */
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Player suggestion screen.
    /// </summary>
    public class SuggestView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.GAME_STATE_SUGGEST; }
        }

        public override void OnEnter(GameState lastState)
        {
            // Unlike OnExit, this does not call the base method; the panel is fetched again on
            // each entry instead of being kept in a field.
            PlayerUIManager.UIManager.Instance.GetPanel<UserSuggestPanel>(UIDefine.SuggestPanelPrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            PlayerUIManager.UIManager.Instance.GetPanel<UserSuggestPanel>(UIDefine.SuggestPanelPrefab).Hide();
        }
    }
}
