using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class ActiveActorChangeArgs : TEventArgs<ActiveActorChangeArgs>, IClear
    {
        public ActiveActorChangeArgs() { }

        public void Clear()
        {
        }
    }
}
