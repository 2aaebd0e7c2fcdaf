using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// The combat paused or resumed by a team.
    /// </summary>
    public class GamePauseArgs : TEventArgs<GamePauseArgs>, IClear
    {
        public bool Pause;
        public int PauseTeamID;

        public GamePauseArgs() { }

        public void Clear()
        {
            Pause = false;
            PauseTeamID = 0;
        }
    }
}
