using UnityEngine;

/// <summary>
/// Inspector values of PlayerRankPanel, copied onto it in PlayerRankPanel.Awake when this component is present.
/// </summary>
public class XDataPlayerRankType : MonoBehaviour
{
    public UISprite rankName;
    public UITexture medal;
    public UITexture[] stars;
    public UILabel score;
}
