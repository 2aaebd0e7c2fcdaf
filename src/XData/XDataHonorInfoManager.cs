using UnityEngine;

/// <summary>
/// Inspector values of HonorInfoManager, copied onto it in HonorInfoManager.Awake when this component is present.
/// </summary>
public class XDataHonorInfoManager : MonoBehaviour
{
    public UILabel HonorTitle;
    public UITexture HonorMedal;
    public Transform StarsRoot;
}
