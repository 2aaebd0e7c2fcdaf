using UnityEngine;

/// <summary>
/// Inspector values of ItemPutTop, copied onto it in ItemPutTop.Awake when this component is present.
/// </summary>
public class XDataItemPutTop : MonoBehaviour
{
    public Transform ItemRoot;
    public Transform TopPosition;
    public UIProgressBar Bar;
}
