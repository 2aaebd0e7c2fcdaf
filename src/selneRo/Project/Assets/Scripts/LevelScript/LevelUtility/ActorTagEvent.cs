using selneRo.GameLogic.CharactorTriggerTag;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// A trigger tag added to or removed from an actor.
    /// </summary>
    public class ActorTagEvent : TEventArgs<ActorTagEvent>, IClear
    {
        public CharactorTagActor tagActor;

        public ActorTagEvent() { }

        public void Clear()
        {
            tagActor = null;
        }
    }
}
