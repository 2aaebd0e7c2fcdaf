using UnityEngine;

/// <summary>
/// Inspector values of SkillButtonOperate, copied onto it in SkillButtonOperate.Awake when this component is present.
/// </summary>
public class XDataSkillButtonOperate : MonoBehaviour
{
    public int joyAlign;
    public GameObject hideNode;
}
