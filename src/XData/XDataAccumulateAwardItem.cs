using UnityEngine;

/// <summary>
/// Inspector values of AccumulateAwardItem, copied onto it in AccumulateAwardItem.Awake when this component is present.
/// </summary>
public class XDataAccumulateAwardItem : MonoBehaviour
{
    public UILabel lbDays;
    public UILabel lbRuneCount;
    public Transform showAwardContent;
    public GameObject objCheckMark;
}
