// Stand-in for EasyTouch's MovingJoystick: what a joystick message tells its receiver.
using UnityEngine;

public struct MovingJoystick
{
    /// <summary>The joystick's name, the key of EasyJoystickNGUI.Instance.</summary>
    public string joystickName;
    /// <summary>Direction of the stick, each axis -1 to 1.</summary>
    public Vector2 joystickAxis;
    /// <summary>The joystick's JoystickValue.</summary>
    public Vector2 joystickValue;
    public EasyJoystickNGUI joystick;
}
