using UnityEngine;

/// <summary>
/// Inspector values of Room_RefreshButton, copied onto it in Room_RefreshButton.Awake when this component is present.
/// </summary>
public class XDataRoom_RefreshButton : MonoBehaviour
{
    public float clickInterval;
    public UILabel lbCooldownTime;
    public GameObject objEnabledState;
    public GameObject objDisableState;
    public GameObject objRefreshButton;
}
