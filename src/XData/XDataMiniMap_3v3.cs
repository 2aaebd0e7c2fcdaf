using UnityEngine;

/// <summary>
/// Inspector values of MiniMap_3v3, copied onto it in MiniMap_3v3.Awake when this component is present.
/// </summary>
public class XDataMiniMap_3v3 : MonoBehaviour
{
    public Color BigDragonColor;
    public Color LittleDragonColor;
    public bool IsShowAIObj;
    public int CameraAngle;
}
