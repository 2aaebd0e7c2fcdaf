using UnityEngine;

/// <summary>
/// Inspector values of SkillChangePostionController, copied onto it in SkillChangePostionController.Awake when this component is present.
/// </summary>
public class XDataSkillChangePostionController : MonoBehaviour
{
    public float Speed;
    public float MaxDistance;
    public bool IsAccoss;
}
