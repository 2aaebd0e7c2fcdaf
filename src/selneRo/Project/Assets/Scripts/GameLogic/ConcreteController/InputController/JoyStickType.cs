/*
 * Four joystick kinds, numbered 0 to 3 in the order shown.
 */
#region


#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.InputController
{
    public enum JoyStickType
    {
        Alarm,
        Eye,
        Flash,
        Move,
    }
}
