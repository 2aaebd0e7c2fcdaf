// Stand-in for EasyTouch's touch reading (what it makes of the device's fingers), as the host runner's entry for the joysticks.
using UnityEngine;

/// <summary>
/// The host runner (stubs/Player) calls these as a finger acts on a joystick:
///
///   EasyTouchInput.Joystick(name, axis)           the joystick of that name is held (finger 10 + its
///                                                 number) and moved to axis: On_JoystickMove
///   EasyTouchInput.JoystickRelease(name)          On_JoystickMoveEnd, On_JoystickTouchUp
/// </summary>
public static class EasyTouchInput
{
    public static void Joystick(string name, Vector2 axis)
    {
        int number;
        int.TryParse(name, out number);
        EasyJoystickNGUI.Instance(name).Move(10 + number, axis);
    }

    public static void JoystickRelease(string name)
    {
        EasyJoystickNGUI.Instance(name).Release();
    }
}
