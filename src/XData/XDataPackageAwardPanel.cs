using UnityEngine;

/// <summary>
/// Inspector values of PackageAwardPanel, copied onto it in PackageAwardPanel.Awake when this component is present.
/// </summary>
public class XDataPackageAwardPanel : MonoBehaviour
{
    public GameObject objAccumulateAwardPage;
    public GameObject objDailyAwardPage;
    public GameObject objActivityPage;
    public GameObject objActivationCodePage;
    public GameObject objChargeAwardPage;
    public Animation switchPageAnim;
    public UIPanel animPanel;
    public GameObject objSevenAward_RedPoint;
    public GameObject objDailyAward_RedPoint;
    public GameObject objChargeAward_RedPoint;
    public Transform[] tagHighLights;
}
