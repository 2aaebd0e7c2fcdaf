using UnityEngine;

/// <summary>
/// Inspector values of CreateMasterItem, copied onto it in CreateMasterItem.Awake when this component is present.
/// </summary>
public class XDataCreateMasterItem : MonoBehaviour
{
    public UISprite charIcon;
    public UITexture userTexture;
    public GameObject highLight;
}
