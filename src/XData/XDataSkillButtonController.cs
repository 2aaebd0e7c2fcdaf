using UnityEngine;
using selneRo.Project.UIScript;

/// <summary>
/// Inspector values of SkillButtonController, copied onto it in SkillButtonController.Awake when this component is present.
/// </summary>
public class XDataSkillButtonController : MonoBehaviour
{
    public UISprite skillIcon;
    public Transform skillLevel_UI;
    public GameObject invokeEffect;
    public Transform skillCDSlider;
    public UIAlpha buttonAlpha;
    public Transform tweenAlpha;
}
