using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class ActorTagEvent : TEventArgs<ActorTagEvent>, IClear
    {
        public ActorTagEvent() { }

        public void Clear()
        {
        }
    }
}
