#if !LOGIC_SERVER
using UnityEngine;
using selneRo.Project.UIScript;
using xGameUtility;
public class MiniMapJoyStick : MonoBehaviour
{
    private Transform JoyPos = null;
    static private Gesture _lastGesture;
    void Awake()
    {
        XDataMiniMapJoyStick miniMapJoyStick = GetComponent<XDataMiniMapJoyStick>();
        if (null != miniMapJoyStick)
        {
            enabled = miniMapJoyStick.enabled;
            JoyPos = miniMapJoyStick.JoyPos;
        }
    }
    void OnEnable()
    {
        EasyTouch.On_TouchDown += On_TouchDown;
    }
    public void OnPress(bool isPressed)
    {
        if (EasyJoystickNGUI.Instance("2").enabled)
        {
            return;
        }
        if (isPressed)
        {
            EasyJoystickNGUI.Instance("2").enabled = true;
            EasyJoystickNGUI.Instance("2").isActivated = true;

            Vector3 Size = Vector3.Scale((this.transform.collider as BoxCollider).size, this.transform.lossyScale);
            UIAtlas dyAtlas = TSingleton<DynamicAtlas>.GetInstance().GetAtlas(UIDefine.BattleDynamicAtlas);
            EasyJoystickNGUI.Instance("2").SetCenterPosition((Vector2)JoyPos.position, Size, 0, "Attack", dyAtlas);

            EasyJoystickNGUI.Instance("2").On_TouchStart(_lastGesture);
            EasyJoystickNGUI.Instance("2").On_TouchDown(_lastGesture);
        }
    }

    public static void On_TouchDown(Gesture gesture)
    {
        if (EasyJoystickNGUI.Instance("0").joystickIndex != gesture.fingerIndex && EasyJoystickNGUI.Instance("1").joystickIndex != gesture.fingerIndex)
        {
            _lastGesture = gesture;
        }
    }
}
#endif
