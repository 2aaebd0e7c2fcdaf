using UnityEngine;

/// <summary>
/// Inspector values of BattleNoticePanel, copied onto it in BattleNoticePanel.Awake when this component is present.
/// </summary>
public class XDataBattleNoticePanel : MonoBehaviour
{
    public string DefaultSituationAnim;
    public string KillSituationAnim;
    public int DestroyTowerAudioID;
    public int FirstBloodAudioID;
    public int DoubleKillAudioID;
    public int NormalKillAudioID;
    public int KillSpreeAudioID;
    public int DominatingAudioID;
    public int WickedSickAudioID;
    public int GodLikeAudioID;
    public int HolyShitAudioID;
    public int ShutDownAudioID;
    public int BuySuperEquipID;
    public int KillSuperEquiperID;
    public int SuperEquiperKillID;
    public int GodBossDropEquip;
    public int GodBroadGetEquip;
}
