using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Tutorial state. It shows no panel of its own; GameStateMgr loads the tutorial level when
    /// LoadingLevelConfig.to_view names this state.
    /// </summary>
    public class TutorialView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.GAME_STATE_TUTORIAL; }
        }
    }
}
