using UnityEngine;

/// <summary>
/// Inspector values of HpRoot, copied onto it in HpRoot.Awake when this component is present.
/// </summary>
public class XDataHPRoot : MonoBehaviour
{
    public GameObject heroGo;
    public GameObject soliderGo;
    public GameObject otherGo;
}
