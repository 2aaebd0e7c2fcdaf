using UnityEngine;

/// <summary>
/// Inspector values of ActivationGiftItem, copied onto it in ActivationGiftItem.Awake when this component is present.
/// </summary>
public class XDataActivationGiftItem : MonoBehaviour
{
    public Transform showAwardContent;
}
