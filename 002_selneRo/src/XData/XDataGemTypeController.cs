using UnityEngine;

/// <summary>
/// Inspector values of GemTypeController, copied onto it in GemTypeController.Awake when this component is present.
/// </summary>
public class XDataGemTypeController : MonoBehaviour
{
    public GemType CurrentGemType;
    public GameObject GemItemPrefab;
}
