using UnityEngine;

/// <summary>
/// Inspector values of HonorItem, copied onto it in HonorItem.Awake when this component is present.
/// </summary>
public class XDataHonorItem : MonoBehaviour
{
    public float extraHeight;
}
