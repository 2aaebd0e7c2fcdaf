using UnityEngine;

/// <summary>
/// Inspector values of ModePanel, copied onto it in ModePanel.Awake when this component is present.
/// </summary>
public class XDataModePanel : MonoBehaviour
{
    public Transform[] modeTypes;
    public int LongSoundId;
}
