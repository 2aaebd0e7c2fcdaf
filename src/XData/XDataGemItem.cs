using UnityEngine;

/// <summary>
/// Inspector values of GemItem, copied onto it in GemItem.Awake when this component is present.
/// </summary>
public class XDataGemItem : MonoBehaviour
{
    public UILabel InsCount;
    public UILabel AttrValue;
    public GameObject IsChoose;
    public Transform GemIconPos;
    public UILabel AttrDesc;
    public GameObject GemIcon;
}
