using System;
using UnityEngine;

/// <summary>
/// Inspector values of BattleEndRewardPanel, copied onto it in BattleEndRewardPanel.Awake when this component is present.
/// </summary>
public class XDataBattleEndRewardPanel : MonoBehaviour
{
    public UILabel HonorValue;
    public int WinAudioID;
    public int LoseAudioID;
    public int AwardItemAudioID;
    public Action AnimationCallback;
}
