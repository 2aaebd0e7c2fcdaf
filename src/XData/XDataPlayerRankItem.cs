using UnityEngine;

/// <summary>
/// Inspector values of PlayerRankItem, copied onto it in PlayerRankItem.Awake when this component is present.
/// </summary>
public class XDataPlayerRankItem : MonoBehaviour
{
    public PlayerRankPositionDefine rankPosition;
    public GameObject honorRankType;
    public GameObject godRankType;
    public UITexture playerIcon;
    public float animataionDelayTime;
}
