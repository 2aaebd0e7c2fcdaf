using UnityEngine;

/// <summary>
/// Inspector values of JiDiEffectController, copied onto it in JiDiEffectController.Awake when this component is present.
/// </summary>
public class XDataJiDiEffectController : MonoBehaviour
{
    public Animation Anim;
    public int SoundId;
}
