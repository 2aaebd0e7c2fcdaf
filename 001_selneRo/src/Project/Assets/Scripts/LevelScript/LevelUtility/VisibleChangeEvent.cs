using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class VisibleChangeEvent : TEventArgs<VisibleChangeEvent>, IClear
    {
        public VisibleChangeEvent() { }

        public void Clear()
        {
        }
    }
}
