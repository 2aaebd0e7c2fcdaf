using UnityEngine;

/// <summary>
/// Inspector values of NormalAttackButton, copied onto it in NormalAttackButton.Awake when this component is present.
/// </summary>
public class XDataNormalAttackButton : MonoBehaviour
{
    public int UpSound;
    public int DownSound;
    public SphereCollider buttonCollider;
}
