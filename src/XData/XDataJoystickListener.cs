using UnityEngine;

/// <summary>
/// Inspector values of JoystickListener, copied onto it in JoystickListener.Awake when this component is present.
/// </summary>
public class XDataJoystickListener : MonoBehaviour
{
    public float SkillMoveFirstMinAngle;
    public float SkillMoveFirstMinDist;
}
