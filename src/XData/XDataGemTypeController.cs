using UnityEngine;
using selneRo.GameLogic.Others.GemSystem;

/// <summary>
/// Inspector values of GemTypeController, copied onto it in GemTypeController.Awake when this component is present.
/// </summary>
public class XDataGemTypeController : MonoBehaviour
{
    public GemItemInfo.GemType CurrentGemType;
    public GameObject GemItemPrefab;
}
