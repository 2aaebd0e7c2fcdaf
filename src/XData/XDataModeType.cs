using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

/// <summary>
/// Inspector values of ModeType, copied onto it in ModeType.Awake when this component is present.
/// </summary>
public class XDataModeType : MonoBehaviour
{
    public CombatMapMode mapMode;
    public CombatTeamMode teamMode;
    public CombatPlayerNumberMode playerNumMode;
    public UITexture background;
    public GameObject lockObject;
}
