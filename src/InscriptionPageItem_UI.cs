/*
 * Drives one entry in a list of inscription pages: it shows the page name, marks itself as
 * selected, and handles renaming. Pressing the Button_Modify child broadcasts CheckIsChoosed to
 * every object under the parent, then opens the input panel with _OnSubmit as its submit handler.
 * On submit, the typed name is checked against the other pages and is either sent as a rename
 * request or answered with an error message.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.UIScript;
using PlayerUIManager;

using selneRo.GameLogic.UILogic;
using xGameUtility;

public class InscriptionPageItem_UI : MonoBehaviour
{
    public int CurrentPageID { get; set; }       //当前页ID
    public UILabel Name;
    public GameObject IsChoosed;
    /// <summary>
    /// Stores the page ID that a later rename uses. The label goes through string.Format, so a null
    /// name shows as empty text.
    /// </summary>
    private void UpdateItemInfo(InscriptionPage pageInfo)
    {
        if (pageInfo == null)
        {
            return;
        }
        CurrentPageID = pageInfo.PageID;
        if (Name != null)
        {
            Name.text = string.Format("{0}", pageInfo.Name);
        }
    }
    /// <summary>
    /// Reached by name through BroadcastMessage, so renaming this method breaks selection. Only the
    /// entry whose object was clicked shows its marker.
    /// </summary>
    private void CheckIsChoosed(GameObject go)
    {
        if (go == this.gameObject)
        {
            if (IsChoosed != null)
            {
                IsChoosed.SetActive(true);
            }
        }
        else
        {
            if (IsChoosed != null)
            {
                IsChoosed.SetActive(false);
            }
        }
    }
    #region Logic

    private void _OnClickModify(GameObject go)
    {
        // 取消其他按钮选择
        this.transform.parent.BroadcastMessage("CheckIsChoosed", this.gameObject, SendMessageOptions.DontRequireReceiver);

        PlayerUIManager.UIManager.Instance.GetPanel<InputPanel>(UIDefine.InputPrefab).Show(UIHelper.getString(319), UIHelper.getString(320), 7, this._OnSubmit, 1);
    }

    private void _OnSubmit()
    {
        PlayerUIManager.UIManager.Instance.GetPanel<InputPanel>(UIDefine.InputPrefab).Hide();
        // The text is read from the panel's static InputContent after the panel is hidden.
        string pageName = InputPanel.InputContent;
        if (_IsVaildName(CurrentPageID, pageName))
        {
            TSingleton<InscriptionSystem>.GetInstance().ReqModifyInscriptionPageName(CurrentPageID, pageName);
        }
        else
        {
            string info = UIStringHelper.GetErrorInfo(1);
            PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(info, MessageTipType.Default);
        }
    }

    private bool _IsVaildName(int pageID, string name)
    {
        bool isValid = false;
        List<InscriptionPage> listPages = TSingleton<InscriptionSystem>.GetInstance().InscriptionPageList;
        int i = 0;
        // The loop stops at the first other page already using the name, which leaves i below
        // Count and the result false. With pages 1 "A" and 2 "B", renaming page 1 to "B" fails and
        // renaming it to "A" passes. When pageID is 0 or less no page matches, so any name passes.
        for (; i < listPages.Count; i++)
        {
            if (pageID > 0 && listPages[i].PageID != pageID && listPages[i].Name == name)
            {
                isValid = false;
                break;
            }
        }
        if (i >= listPages.Count)
        {
            isValid = true;
        }
        return isValid;
    }

    #endregion

    #region Unity_Logic

    private void Awake()
    {
        XDataInscriptionPageItem_UI daPageItem = GetComponent<XDataInscriptionPageItem_UI>();
        if (daPageItem != null)
        {
            this.enabled = daPageItem.enabled;
            this.Name = daPageItem.Name;
            this.IsChoosed = daPageItem.IsChoosed;
        }
        this._Init();
    }

    #endregion

    #region Private_Functions

    private void _Init()
    {
        this._InitComponent();
    }

    private void _InitComponent()
    {
        Transform _transform = this.transform;
        GameObject _btnModify = _transform.Find("Button_Modify").gameObject;
        if (_btnModify != null)
        {
            UIEventListener.Get(_btnModify).onClick = this._OnClickModify;
        }
    }

    #endregion
}
