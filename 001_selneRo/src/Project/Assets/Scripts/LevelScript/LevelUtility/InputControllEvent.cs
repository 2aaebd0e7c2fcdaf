using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class InputControllEvent : TEventArgs<InputControllEvent>, IClear
    {
        public InputControllEvent() { }

        public void Clear()
        {
        }
    }
}
