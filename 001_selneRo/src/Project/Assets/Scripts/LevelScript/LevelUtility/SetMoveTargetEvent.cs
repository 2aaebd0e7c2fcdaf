using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class SetMoveTargetEvent : TEventArgs<SetMoveTargetEvent>, IClear
    {
        public SetMoveTargetEvent() { }

        public void Clear()
        {
        }
    }
}
