using UnityEngine;

/// <summary>
/// Inspector values of BattleMapPrompt_UI, copied onto it in BattleMapPrompt_UI.Awake when this component is present.
/// </summary>
public class XDataBattleMapPrompt_UI : MonoBehaviour
{
    public Color clrAttack;
    public Color clrDefend;
    public Color clrAlarm;
    public UIWidget[] EffectObjs;
}
