using UnityEngine;

/// <summary>
/// Inspector values of HonorRulePanel, copied onto it in HonorRulePanel.Awake when this component is present.
/// </summary>
public class XDataHonorRulePanel : MonoBehaviour
{
    public UITexture Icon;
    public UILabel Name;
}
