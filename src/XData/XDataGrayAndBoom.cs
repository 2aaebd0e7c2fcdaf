using UnityEngine;

/// <summary>
/// Inspector values of GrayAndBoom, copied onto it in GrayAndBoom.Awake when this component is present.
/// </summary>
public class XDataGrayAndBoom : MonoBehaviour
{
    public bool gray;
    public float bloom;
}
