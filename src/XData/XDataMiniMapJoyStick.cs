using UnityEngine;

/// <summary>
/// Inspector values of MiniMapJoyStick, copied onto it in MiniMapJoyStick.Awake when this component is present.
/// </summary>
public class XDataMiniMapJoyStick : MonoBehaviour
{
    public Transform JoyPos;
}
