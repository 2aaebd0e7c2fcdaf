using UnityEngine;

/// <summary>
/// Inspector values of UIUVAnimationSpeed, copied onto it in UIUVAnimationSpeed.Awake when this component is present.
/// </summary>
public class XDataUIUVAnimationSpeed : MonoBehaviour
{
    public float SpeedX;
    public float SpeedY;
}
