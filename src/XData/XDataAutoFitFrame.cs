using UnityEngine;

/// <summary>
/// Inspector values of AutoFitFrame, copied onto it in AutoFitFrame.Awake when this component is present.
/// </summary>
public class XDataAutoFitFrame : MonoBehaviour
{
    public Transform variableContent;
    public UIWidget outFrame;
    public float border_width;
    public float border_height;
}
