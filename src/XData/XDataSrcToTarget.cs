using UnityEngine;

/// <summary>
/// Inspector values of SrcToTarget, copied onto it in SrcToTarget.Awake when this component is present.
/// </summary>
public class XDataSrcToTarget : MonoBehaviour
{
    public Transform src;
    public Transform des;
    public float Scalexy;
    public float parentScale;
}
