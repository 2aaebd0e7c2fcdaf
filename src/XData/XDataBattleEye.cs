using UnityEngine;

/// <summary>
/// Inspector values of BattleEye, copied onto it in BattleEye.Awake when this component is present.
/// </summary>
public class XDataBattleEye : MonoBehaviour
{
    public int joyAlign;
    public UILabel numLabel;
    public int classType;
    public int subClassType;
}
