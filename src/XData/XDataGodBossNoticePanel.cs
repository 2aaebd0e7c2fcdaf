using UnityEngine;

/// <summary>
/// Inspector values of GodBossNoticePanel, copied onto it in GodBossNoticePanel.Awake when this component is present.
/// </summary>
public class XDataGodBossNoticePanel : MonoBehaviour
{
    public int godBossBirthAudio;
    public int showAudio;
    public int hideAudio;
}
