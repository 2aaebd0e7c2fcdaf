using UnityEngine;

/// <summary>
/// Inspector values of PlayerInfo_UI, copied onto it in PlayerInfo_UI.Awake when this component is present.
/// </summary>
public class XDataPlayerInfo_UI : MonoBehaviour
{
    public UILabel userGold;
    public UILabel userTicket;
    public UILabel userReputation;
}
