/*
 * Shows the app version and current update-list number on a label, taking the label and enabled
 * state from a sibling XDataVersionDisplay in Awake and writing the text in Start.
 */
using UnityEngine;

public class VersionDisplay : MonoBehaviour
{
    private UILabel lbVersion;

    private void Awake()
    {
        var data = GetComponent<XDataVersionDisplay>();
        if (data != null)
        {
            enabled = data.enabled;
            lbVersion = data.lbVersion;
        }
    }

    private void Start()
    {
        ShowVersionInfo();
    }

    public void ShowVersionInfo()
    {
        if (lbVersion != null)
        {
            // Version 1.0.3 with list 12 gives 1.0.3.12.
            lbVersion.text = string.Format("{0}.{1}", GetVersion(), GetResource());
        }
    }

    public string GetVersion()
    {
        return Device.getVersion();
    }

    public int GetResource()
    {
        return xGameUtility.TSingleton<AbMgr.ABDependenceDataMgr>.GetInstance().CurUpdateListVer;
    }
}
