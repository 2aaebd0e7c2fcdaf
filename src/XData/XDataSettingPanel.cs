using UnityEngine;

/// <summary>
/// Inspector values of SettingPanel, copied onto it in SettingPanel.OnEnable when this component is present.
/// </summary>
public class XDataSettingPanel : MonoBehaviour
{
    public Transform effectSetting;
}
