using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class AIObjectTargetEvent : TEventArgs<AIObjectTargetEvent>, IClear
    {
        public AIObjectTargetEvent() { }

        public void Clear()
        {
        }
    }
}
