using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class JoystickMoveArgs : TEventArgs<JoystickMoveArgs>, IClear
    {
        public JoystickMoveArgs() { }

        public void Clear()
        {
        }
    }
}
