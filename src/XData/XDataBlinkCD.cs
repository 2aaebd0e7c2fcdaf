using UnityEngine;

/// <summary>
/// Inspector values of BlinkCD, copied onto it in BlinkCD.Awake when this component is present.
/// </summary>
public class XDataBlinkCD : MonoBehaviour
{
    public Vector3 LocalScale;
    public int BlindSkillIndex;
    public Transform CDSlider;
}
