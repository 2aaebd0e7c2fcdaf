using UnityEngine;

/// <summary>
/// Inspector values of ButtonClickAnim, copied onto it in ButtonClickAnim.Awake when this component is present.
/// </summary>
public class XDataButtonClickAnim : MonoBehaviour
{
    public float sizeExpand;
}
