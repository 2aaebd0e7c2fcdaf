using UnityEngine;

/// <summary>
/// Inspector values of DynamicScrollItem, copied onto it in DynamicScrollItem.Awake when this component is present.
/// </summary>
public class XDataDynamicScrollItem : MonoBehaviour
{
    public UIWidget widget;
    public float width;
    public float height;
}
