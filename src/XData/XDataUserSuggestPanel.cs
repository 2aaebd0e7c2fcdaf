/*
 * Holds only Inspector-set references and has no methods, so it does nothing unless other code
 * reads its fields; Unity serializes each public field by its name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of UserSuggestPanel, copied onto it in UserSuggestPanel.Awake when this component is present.
/// </summary>
public class XDataUserSuggestPanel : MonoBehaviour
{
    /// <summary>
    /// No rule here ties the arrays' lengths together, so code that pairs lbSuggests[i] with
    /// suggestCheckMarks[i] must check both lengths itself.
    /// </summary>
    public UILabel[] lbSuggests;
    public UILabel[] lbBugs;
    public UIToggle[] suggestCheckMarks;
    public UIToggle[] bugCheckMarks;
    public UIInput suggestInput;
    public UIInput bugInput;
    public GameObject objBg1;
    public GameObject objContacts;
    public GameObject objSuggestPage;
    public GameObject objBugPage;
    public GameObject objReplyPage;
    public GameObject objSettingPage;
    public GameObject objReplyRedPoint;
    public GameObject objTab_Suggest;
    public GameObject objTab_Bug;
    public GameObject objTab_Reply;
    public GameObject objTab_Setting;
    public GameObject objCommitButton;
    public GameObject objReturnButton;
    public List<Transform> tabHighLights;
}
