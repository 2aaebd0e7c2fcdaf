using xGameUtility;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Where the talent screen's return button goes, set by the screen that opens it.
    /// </summary>
    public class TalentPanelJumpMgr : TSingleton<TalentPanelJumpMgr>
    {
        public GameState QuitJumpState = GameState.GameState_Hall;
    }
}
