using UnityEngine;

/// <summary>
/// Inspector values of PackageAwardBtn, copied onto it in PackageAwardBtn.Awake when this component is present.
/// </summary>
public class XDataPackageAwardBtn : MonoBehaviour
{
    public GameObject objPackageRedPoint;
}
