using UnityEngine;

/// <summary>
/// Inspector values of DetailInfoTipPanel, copied onto it in DetailInfoTipPanel.Awake when this component is present.
/// </summary>
public class XDataDetailInfoTipPanel : MonoBehaviour
{
    public UILabel[] LbMyPartnerName;
    public UILabel[] LbEnemyPartnerName;
    public UILabel[] LbMyPartnerReliveCD;
    public UILabel[] LbEnemyPartnerReliveCD;
    public string str_AnimationClipName;
    public UISprite[] MyReliveCD;
    public UISprite[] EnemyReliveCD;
    public UISprite[] MyHeadIcon;
    public UISprite[] EnemyHeadIcon;
}
