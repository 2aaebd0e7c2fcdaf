using UnityEngine;

/// <summary>
/// Inspector values of CreateMasterScreenAdapter, copied onto it in CreateMasterScreenAdapter.Awake when this component is present.
/// </summary>
public class XDataCreateMasterScreenAdapter : MonoBehaviour
{
    public UIPanel itemListPanel;
    public Transform titleTrans;
}
