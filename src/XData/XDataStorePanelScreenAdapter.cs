using UnityEngine;

/// <summary>
/// Inspector values of StorePanelScreenAdapter, copied onto it in StorePanelScreenAdapter.Awake when this component is present.
/// </summary>
public class XDataStorePanelScreenAdapter : MonoBehaviour
{
    public UIGrid uiGrid;
}
