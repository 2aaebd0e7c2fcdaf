using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of SrcToDesPostion, copied onto it in SrcToDesPostion.Awake when this component is present.
/// </summary>
public class XDataSrcToDesPostion : MonoBehaviour
{
    public Vector3 src;
    public Vector3 des;
    public float Scalexy;
    public float parentScale;
    public float SonLength;
    public float delheadlength;
    public List<GameObject> SonObjList;
}
