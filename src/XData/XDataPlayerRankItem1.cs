using UnityEngine;

/// <summary>
/// Inspector values of PlayerRankItem1, copied onto it in PlayerRankItem1.Awake when this component is present.
/// </summary>
public class XDataPlayerRankItem1 : MonoBehaviour
{
    public UITexture MedalTexture;
    public UITexture[] StarTextures;
    public UITexture CharIcon;
    public UILabel Num;
    public UISprite RankName;
}
