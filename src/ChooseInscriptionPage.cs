/*
 * Lets the player pick an inscription page from a popup list, restores the page chosen last time,
 * and commits the choice when hero selection goes through. Awake takes the popup from a companion
 * XData component and subscribes the listeners. Show fills the popup with page names and then
 * selects the saved page, or the first page. A change in the popup maps its index back into
 * PageList, so the popup entries and PageList must stay in the same order. Either hero-selection
 * event sends CurrentPageID to InscriptionSystem and saves it under the "ChooseInscriptionPage"
 * setting, which the next Show reads back.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others;

public class ChooseInscriptionPage : MonoBehaviour
{
    private bool bInit = false;
    /// <summary>
    /// Page names in PageList order, so entry i of the popup is PageList[i].
    /// </summary>
    private string[] contentArray = null;
    /// <summary>
    /// Starts empty, so selection and change handling see a Count of 0 until Show replaces this
    /// with InscriptionSystem's list.
    /// </summary>
    private List<InscriptionPage> PageList = new List<InscriptionPage>();

    // Popup menu panel
    public PopupMenuPanel InscriptionPagePopupList { get; private set; }

    // Current page ID
    public int CurrentPageID { get; private set; }

    void Awake()
    {
        XDataChooseInscriptionPage dataChooseInscriptionPage = this.GetComponent<XDataChooseInscriptionPage>();
        if(dataChooseInscriptionPage!=null)
        {
            this.enabled = dataChooseInscriptionPage.enabled;
            // Reuses a PopupMenuPanel already on the referenced object and adds one only when none
            // is there.
            this.InscriptionPagePopupList = dataChooseInscriptionPage.InscriptionPagePopupList.gameObject.GetComponent<PopupMenuPanel>();
            if (this.InscriptionPagePopupList == null)
                this.InscriptionPagePopupList = dataChooseInscriptionPage.InscriptionPagePopupList.gameObject.AddComponent<PopupMenuPanel>();
        }
        // Runs after the popup is resolved, because subscribing needs the popup's OnChanged event.
        this._Init();
    }

    public void Show()
    {
        // Names must be loaded first, because selection searches PageList and sets the popup Value
        // by name.
        this._InitInscriptionPageListInfo();
        this._SetInscriptionPageListInfo();
    }

    void OnDestroy()
    {
        // Unsubscribes the same three handlers added in _InitListeners, so the singleton managers
        // stop calling this component once it is destroyed.
        this.RemoveListeners();
    }

    private void _Init()
    {
        this._InitListeners();
    }

    private void _InitListeners()
    {
        this.InscriptionPagePopupList.OnChanged += _OnChanged;
        // Init listeners
        UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EUILogicEvent__SelectedHeroSuccess, this._OnSelectedHeroSuccess);
        UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EUILogicEvent_ConfirmSelectHeroResult, this._OnNotifyConfirmSelectHeroResult);
    }

    private void RemoveListeners()
    {
        this.InscriptionPagePopupList.OnChanged -= _OnChanged;
        UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUILogicEvent__SelectedHeroSuccess, this._OnSelectedHeroSuccess);
        UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUILogicEvent_ConfirmSelectHeroResult, this._OnNotifyConfirmSelectHeroResult);
    }

    private void _InitInscriptionPageListInfo()
    {
        if(this.InscriptionPagePopupList != null)
        {
            this.PageList = InscriptionSystem.GetInstance().InscriptionPageList;
            this.contentArray = new string[this.PageList.Count];
            for (int i = 0; i < this.PageList.Count; i++)
            {
                this.contentArray[i] = this.PageList[i].Name;
            }
            // Popup entries follow PageList order, which _OnChanged relies on when it maps an
            // index back to a page.
            this.InscriptionPagePopupList.ModifyContents(contentArray);
        }
    }

    private void _SetInscriptionPageListInfo()
    {
        // Load the last setting
        float pageID = SystemSettingManager.GetInstance().GetSettingValue("ChooseInscriptionPage");
        string pageName = string.Empty;
        if (pageID < 0)
        {
            // Not set, select the first one default
            if (this.PageList.Count > 0)
            {
                this.CurrentPageID = this.PageList[0].PageID;
                this.InscriptionPagePopupList.Value = this.PageList[0].Name;
            }
        }
        else
        {
            // Find the name corresponding to pageID
            int i = 0;
            for (; i < this.PageList.Count; i++)
            {
                // The pageID > 0 test means a saved 0 never matches and falls through to the
                // first-page default. The float setting is compared with the int PageID, so a
                // saved 3.0 matches a page whose PageID is 3.
                if (pageID > 0 && this.PageList[i].PageID == pageID)
                {
                    pageName = this.PageList[i].Name;
                    this.InscriptionPagePopupList.Value = pageName;
                    this.CurrentPageID = (int)pageID;
                    break;
                }
            }

            // The loop ran to the end without a break, so nothing matched. With an empty list
            // nothing is set, and CurrentPageID keeps its earlier value.
            if (i >= this.PageList.Count)
            {
                // Not find, select th first default
                if (this.PageList.Count > 0)
                {
                    this.CurrentPageID = this.PageList[0].PageID;
                    this.InscriptionPagePopupList.Value = this.PageList[0].Name;
                }
            }
        }
    }

    private void _OnChanged()
    {
        if (this.InscriptionPagePopupList != null)
        {
            int index = this.InscriptionPagePopupList.Index;
            // Ignores indices past the end of PageList, which can happen if the popup holds more
            // entries than the current list.
            if (index < this.PageList.Count)
            {
                this.CurrentPageID = this.PageList[index].PageID;
            }
        }
    }
    /// <summary>
    /// Both hero-selection events commit the same page, so whichever event arrives first applies
    /// the choice.
    /// </summary>
    private void _OnSelectedHeroSuccess(object param)
    {
        this._SelectGemPage(this.CurrentPageID);
    }

    private void _OnNotifyConfirmSelectHeroResult(object param)
    {
        this._SelectGemPage(this.CurrentPageID);
    }

    private void _SelectGemPage(int pageId)
    {
        InscriptionSystem.GetInstance().ChooseInscriptionPage(pageId);
        // Saved after the choice is applied, so the next Show restores this page.
        SystemSettingManager.GetInstance().SaveSetting("ChooseInscriptionPage", pageId);
    }
}
