using UnityEngine;

/// <summary>
/// Inspector values of ShapeFrameItem, copied onto it in ShapeFrameItem.Awake when this component is present.
/// </summary>
public class XDataShapeFrameItem : MonoBehaviour
{
    public GameObject objCheckMark;
    public UITexture texHeadFrame;
    public GameObject objFrameEffect;
}
