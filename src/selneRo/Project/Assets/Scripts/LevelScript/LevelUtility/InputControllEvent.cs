using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Turns the player's move and turn input on or off.
    /// </summary>
    public class InputControllEvent : TEventArgs<InputControllEvent>, IClear
    {
        public bool Enable = true;
        public bool RotateEnable = true;

        public InputControllEvent() { }

        public void Clear()
        {
            Enable = true;
            RotateEnable = true;
        }
    }
}
