using UnityEngine;

/// <summary>
/// Inspector values of SettingEffectController, copied onto it in SettingEffectController.Awake when this component is present.
/// </summary>
public class XDataSettingEffectController : MonoBehaviour
{
    public GameObject LowEffect;
    public GameObject GoodEffect;
    public GameObject PrefectEffect;
}
