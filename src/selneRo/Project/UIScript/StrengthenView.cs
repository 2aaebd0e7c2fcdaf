using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Equipment strengthening state. It shows no panel of its own.
    /// </summary>
    public class StrengthenView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.GAME_STATE_STRENGTHEN; }
        }
    }
}
