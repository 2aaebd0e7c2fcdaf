using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// A joystick moved: which stick and to which angle.
    /// </summary>
    public class JoystickMoveArgs : TEventArgs<JoystickMoveArgs>, IClear
    {
        public int joystickNum;
        public int joysticktype;
        public float angle;

        public JoystickMoveArgs() { }

        public void Clear()
        {
            joystickNum = 0;
            joysticktype = 0;
            angle = 0f;
        }
    }
}
