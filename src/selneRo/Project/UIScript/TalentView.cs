/*
 * Game state for the talent screen. Entering it shows the TalentPanel loaded from
 * UIDefine.TalentPrefab. Leaving it runs the base exit first and then hides that panel, which is
 * looked up again each time.
 */
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Talent screen. Its return button goes back to TalentPanelJumpMgr.QuitJumpState.
    /// </summary>
    public class TalentView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.GAME_STATE_TALENT; }
        }

        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<TalentPanel>(UIDefine.TalentPrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            PlayerUIManager.UIManager.Instance.GetPanel<TalentPanel>(UIDefine.TalentPrefab).Hide();
        }
    }
}
