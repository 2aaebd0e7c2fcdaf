/*
 * Carries the state being left and the state being entered for OnGameStateChanged events.
 */
namespace selneRo.Project.Assets.Scripts.GameStates
{
    public class GameStateChangeParam
    {
        public GameState lastStateType;
        public GameState nextStateType;
    }
}
