using UnityEngine;

/// <summary>
/// Inspector values of NumberRollEffect, copied onto it in NumberRollEffect.Awake when this component is present.
/// </summary>
public class XDataNumberRollEffect : MonoBehaviour
{
    public enum RollEffectType
    {
        UNIT_ROLL,
        SAME_TIME_ROLL_AND_TURN_STOP,
    }

    public UILabel LabelNum;
    public float StartTime;
    public float DigitDeltaTime;
    public float RollDeltaTime;
    public RollEffectType RollType;
}
