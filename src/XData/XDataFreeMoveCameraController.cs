using UnityEngine;

/// <summary>
/// Inspector values of FreeMoveCameraController, copied onto it in FreeMoveCameraController.Awake when this component is present.
/// </summary>
public class XDataFreeMoveCameraController : MonoBehaviour
{
    public float dragStrength;
    public float dragDeadRange;
    public float reverseForce;
    public float attachRadius;
    public float attachSpeed;
}
