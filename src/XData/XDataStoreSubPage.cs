using UnityEngine;
using selneRo.Project.UIScript;

/// <summary>
/// Inspector values of StoreSubPage, copied onto it in StoreSubPage.Awake when this component is present.
/// </summary>
public class XDataStoreSubPage : MonoBehaviour
{
    public string strEnterAnimName;
    public string strExitAnimName;
    public Transform itemRoot;
    public GameObject objPageRoot;
    public Animation pageAnim;
    public StoreUIDefine.PageType pageType;
}
