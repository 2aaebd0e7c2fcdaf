using UnityEngine;

/// <summary>
/// Inspector values of CapitulateVoteType, copied onto it in CapitulateVoteType.Awake when this component is present.
/// </summary>
public class XDataCapitulateVoteType : MonoBehaviour
{
    public CapitulateVoteTypeDefine type;
    public GameObject[] agreeLights;
    public GameObject[] refuseLights;
}
