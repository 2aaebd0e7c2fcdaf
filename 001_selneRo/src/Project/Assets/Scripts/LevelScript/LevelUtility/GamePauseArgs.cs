using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class GamePauseArgs : TEventArgs<GamePauseArgs>, IClear
    {
        public GamePauseArgs() { }

        public void Clear()
        {
        }
    }
}
