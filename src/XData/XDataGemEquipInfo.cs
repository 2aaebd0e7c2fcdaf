using UnityEngine;

/// <summary>
/// Inspector values of GemEquipInfo, copied onto it in GemEquipInfo.Awake when this component is present.
/// </summary>
public class XDataGemEquipInfo : MonoBehaviour
{
    public Transform GemRoot;
}
