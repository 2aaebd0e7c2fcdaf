using UnityEngine;

/// <summary>
/// Inspector values of AddMaterial, copied onto it in AddMaterial.Awake when this component is present.
/// </summary>
public class XDataAddMaterial : MonoBehaviour
{
    public Material mMat;
}
