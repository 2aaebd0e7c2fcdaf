using UnityEngine;

/// <summary>
/// Inspector values of MoveToTarget, copied onto it in MoveToTarget.Awake when this component is present.
/// </summary>
public class XDataMoveToTarget : MonoBehaviour
{
    public float Speed;
}
