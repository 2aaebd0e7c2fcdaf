/*
 * Displays the player's inscription pages as a selectable list, shows the inscriptions equipped on
 * the chosen page in a row of slots, and totals their attributes into two aligned label columns.
 * Show initialises once, then a coroutine rebuilds the list and selects either the first page or,
 * right after an equip click, the page already shown. The local page list is a copy of the
 * inscription system's list and is refreshed whenever that system reports a change.
 * CurrentGemPageID links the list, the slot display, the property toggle and the equip callback.
 * Creating a page goes through a confirmation message before the request is sent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Helper;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.UIScript;
using selneRo.GameLogic.Others;
using PlayerUIManager;

/// <summary>
/// Needs a child hierarchy matching the paths looked up in _InitComponent; those lookups run once,
/// on the first Show.
/// </summary>
public class GemCheckPanel : NGUIBasePanel
{
    /// <summary>
    /// 当前符文页ID
    /// </summary>
    public int CurrentGemPageID { get; private set; }

    private InscriptionPageAttrTotal PageAttrTotal = null;
    private GameObject GemPageItemPrefab = null;
    private GameObject NewPageItemPrefab = null;

    /// <summary>
    /// 点击"装备"按键
    /// </summary>
    public UnityEngine.Events.UnityAction<int> OnClickEquipCallback = null;

    /// <summary>
    /// Guards _Init so component lookups and listener registration happen only on the first Show.
    /// </summary>
    private bool bInit = false;
    // 是不是进行了装备
    private bool bEquip = false;

    #region AnimationRelate
    /// <summary>
    /// Page ID the property panel was last toggled for; together with bForward it sets the
    /// direction of the property animation in _OnClickCheck.
    /// </summary>
    private int iPrePageID;
    private bool bForward;
    #endregion

    #region GemPageList
    private Transform transPageRoot = null;
    private string strNewButtonName = "Button_New";
    //符文页最大数量
    int iMax_GemPage_Count = 1;
    //记录技能方案当前名字
    string strNewGemPageName = string.Empty;
    //符文方案集
    List<InscriptionPage> mListGemPage = new List<InscriptionPage>();
    #endregion

    #region GemPage Content
    private Transform transGemRoot = null;
    #endregion

    #region Check Property
    private GameObject btnCheck = null;
    private UILabel lbType = null;
    private UILabel lbNum = null;
    private UIGrid uiPageGrid = null;
    #endregion


    protected override void Awake()
    {
        // Serialized references come from the companion data component before the base Awake; if
        // the attribute-total object lacks InscriptionPageAttrTotal, one is added so
        // _ShowAttrTotalInfo has a target whenever data is present.
        XDataGemCheckPanel mData = GetComponent<XDataGemCheckPanel>();
        if (mData != null)
        {
            this.enabled = mData.enabled;
            this.PageAttrTotal = mData.PageAttrTotal.gameObject.GetComponent<InscriptionPageAttrTotal>();
            if (PageAttrTotal == null)
            {
                PageAttrTotal = mData.PageAttrTotal.gameObject.AddComponent<InscriptionPageAttrTotal>();
            }
            this.GemPageItemPrefab = mData.GemPageItemPrefab;
            this.NewPageItemPrefab = mData.NewPageItemPrefab;
        }

        base.Awake();
    }

    public override void Show()
    {
        base.Show();
        if (!bInit)
        {
            _Init();
        }
        // Runs on every Show, so the list is rebuilt and a page reselected each time the panel
        // opens.
        StartCoroutine("_InitWhenShow");
    }

    public override bool Hide()
    {
        return base.Hide();
    }

    protected override void OnDestroy()
    {
        // Unregisters both listeners added in _InitListener so the singletons no longer hold
        // callbacks into this panel after it is destroyed.
        _RemoveListener();

        base.OnDestroy();
    }

    #region _Init
    private void _Init()
    {
        _InitComponent();
        _InitListener();

        bInit = true;
    }

    private Animation mAnimation = null;

    #region RightInfomation
    private Animation mRightAnimation = null;
    private Animation mPropertyAnimation = null;
    private string strCheckPropertyAnim = "CheckAddAnimation";

    #endregion

    private void _InitComponent()
    {
        mAnimation = this.animation;
        Transform rootTransform = this.transform;
        
        //right information
        mPropertyAnimation = rootTransform.Find("Anchor_Right/Content/Property").animation;
        lbType = rootTransform.Find("Anchor_Right/Content/Property/Type").GetComponent<UILabel>();
        lbNum = rootTransform.Find("Anchor_Right/Content/Property/Num").GetComponent<UILabel>();
        mRightAnimation = rootTransform.Find("Anchor_Right/Content").animation;

        GameObject btnEquip = rootTransform.Find("Anchor_Center/Button_Equip").gameObject;
        if(btnEquip != null)
        {
            // Assigning onClick replaces any previous handler on that listener rather than adding
            // one.
            UIEventListener.Get(btnEquip).onClick = _OnClickEquip;               
        }

        transPageRoot = rootTransform.Find("Anchor_Right/Content/PageList/Grid");
        uiPageGrid = transPageRoot.GetComponent<UIGrid>();

        transGemRoot = rootTransform.Find("Anchor_Center/InsSlot");

        btnCheck = rootTransform.Find("Anchor_Right/Content/Property/CheckButton").gameObject;
        if (btnCheck != null)
        {
            UIEventListener.Get(btnCheck).onClick = _OnClickCheck;
        }

        // Snapshot of the page list taken at init; later updates arrive through
        // _OnNotifyInscriptionPageListChanged.
        mListGemPage.Clear();
        mListGemPage.AddRange(TSingleton<InscriptionSystem>.GetInstance().InscriptionPageList);
        // The page limit is written straight into iMax_GemPage_Count through the out parameter.
        TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_MAX_INSCRIPTION_PAGE_NUM, out iMax_GemPage_Count);
        
    }

    private void _InitListener()
    {
        // 符文列表变更
        TSingleton<InscriptionSystem>.GetInstance().AddInscriptionPageListChangedCallBack(_OnNotifyInscriptionPageListChanged);
        // 更新装备符文
        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.GemPage_UpdateEquipInfo, _OnNotifyUpdateEquipSetting);
    }

    private void _RemoveListener()
    {
        // 符文列表变更
        TSingleton<InscriptionSystem>.GetInstance().RemoveInscriptionPageListChangedCallBack(_OnNotifyInscriptionPageListChanged);
        // 更新装备符文
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.GemPage_UpdateEquipInfo, _OnNotifyUpdateEquipSetting);
    } 
    #endregion

    #region _InitWhenShow
    IEnumerator _InitWhenShow()
    {
        if (!bInit)
        {
            // Show always calls _Init before starting this coroutine, so normally this wait is
            // skipped.
            yield return new WaitForEndOfFrame();
        }
        _ShowPageList();
        // Starting a coroutine needs an active GameObject, hence the check; after an equip the
        // current page is redrawn in place instead of selecting the first.
        if (gameObject.activeInHierarchy && !bEquip)
        {
            StartCoroutine("_SelectFirstPage");
        }
        else
        {
            ShowPageEquipInscription(CurrentGemPageID);
        }
        bEquip = false;
    }

    IEnumerator _SelectFirstPage()
    {
        // Waits until end of frame so the items created by _ShowPageList exist before the first
        // one is chosen.
        yield return new WaitForEndOfFrame();
        if (mListGemPage != null && mListGemPage.Count > 0 && transPageRoot != null && transPageRoot.childCount > 0)
        {
            Transform Item = transPageRoot.GetChild(0);
            // Every receiver under the grid gets CheckIsChoosed with the chosen item;
            // RequireReceiver logs an error if nothing handles it.
            transPageRoot.BroadcastMessage("CheckIsChoosed", Item.gameObject, SendMessageOptions.RequireReceiver);
            InscriptionPageItem_UI PageItem = Item.GetComponent<InscriptionPageItem_UI>();
            if (PageItem != null)
            {
                ShowPageEquipInscription(PageItem.CurrentPageID);
            }
        }
    }

    #region Page
    /// <summary>
    /// Rebuilds the page list: makes enough item children exist, names them by index, binds each to
    /// a page and the click handler, then shows, creates or hides the new-page button according to
    /// the page limit and re-lays out the grid.
    /// </summary>
    private void _ShowPageList()
    {
        if (transPageRoot == null || GemPageItemPrefab == null)
        {
            return;
        }
        //preare new page button
        Transform newPage = transPageRoot.FindChild(strNewButtonName);
        int count = 0;
        // An existing new-page button is hidden and counted because it occupies one child of the
        // grid; e.g. 3 pages plus the button give a count of 4.
        if (newPage != null)
        {
            newPage.gameObject.SetActive(false);
            count = mListGemPage.Count + 1;
        }
        else
        {
            count = mListGemPage.Count;
        }

        //item needed created
        UIHelper.PreparePrefab(transPageRoot, count, GemPageItemPrefab);
        int j = 0;
        for (int i = 0, max = count; i < max; i++)
        {
            InscriptionPage Item = null;

            if (i > transPageRoot.childCount)
            {
                break;
            }
            Transform child = transPageRoot.GetChild(i);
            // The button is skipped and j counts only page items, so page j is bound to the j-th
            // non-button child.
            if (child != null && child.name.CompareTo(strNewButtonName) != 0)
            {
                if (j < mListGemPage.Count)
                {
                    Item = mListGemPage[j];
                }
                else
                {
                    // Children beyond the page count are bound to the last page.
                    Item = mListGemPage[mListGemPage.Count - 1];
                }
                // Items are renamed to two-digit indexes such as 00, 01, 02.
                child.name = j.ToString("D2");
                UIEventListener.Get(child.gameObject).onClick = _OnClickPageItem;
                child.SendMessage("UpdateItemInfo", Item, SendMessageOptions.DontRequireReceiver);
                j++;
            }
        }

        //if need, create new page button
        if (mListGemPage.Count < iMax_GemPage_Count)
        {
            if (newPage == null)
            {
                GameObject go = NGUITools.AddChild(transPageRoot.gameObject, NewPageItemPrefab);
                go.name = strNewButtonName;
                if (go != null)
                {
                    UIEventListener.Get(go).onClick = _OnClickNew;
                }
            }
            else
            {
                newPage.gameObject.SetActive(true);
            }
        }
        else
        {
            if(newPage != null)
                newPage.gameObject.SetActive(false);
        }
        uiPageGrid.Reposition();

        // Asks the grid's parent to reset its position if it has a ResetPosition receiver.
        transPageRoot.parent.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
        if (this.gameObject.activeSelf && transPageRoot != null)
        {
            // The delayed refresh runs as a coroutine, which can only start while the panel is
            // active.
            StartCoroutine(UITools.DelayFresh(transPageRoot, 0.2f));
        }
    }

    /// <summary>
    /// Fills each slot under transGemRoot from the page's EquipInscriptions array by index: a
    /// positive value is an inscription instance ID whose prop is drawn in the slot's first child,
    /// while zero or less hides that icon. Slots without a child are skipped and the loop stops at
    /// the array's end, leaving later slots as they were; negative page IDs return before anything
    /// changes.
    /// </summary>
    public void ShowPageEquipInscription(int PageID)
    {
        if (PageID < 0)
        {
            return;
        }
        CurrentGemPageID = PageID;

        InscriptionPage curPage = GetGemPageByPageID(PageID);
        if (curPage == null)
        {
            return;
        }
        int[] pageArray = curPage.EquipInscriptions;
        if (pageArray == null)
        {
            return;
        }
        if (transGemRoot != null)
        {
            for (int i = 0; i < transGemRoot.childCount; i++)
            {
                Transform child = transGemRoot.GetChild(i);
                if (child.childCount > 0)
                {
                    Transform icon = child.GetChild(0);
                    if (i >= pageArray.Length)
                    {
                        break;
                    }
                    if (icon != null)
                    {
                        if (pageArray[i] > 0)
                        {
                            InscriptionItem InscriptionItemData = TSingleton<InscriptionSystem>.GetInstance().GetInscriptionItemByInstanceID(pageArray[i]);
                            if (InscriptionItemData != null)
                            {
                                BattleProp InscriptionProp = InscriptionItemData.PropItem;
                                if (InscriptionProp != null)
                                {
                                    icon.gameObject.SetActive(true);
                                    InscriptionIcon gemIcon = icon.GetComponent<InscriptionIcon>();
                                    if (gemIcon != null)
                                    {
                                        gemIcon.UpdataInscriptionIconInfo(InscriptionProp);
                                    }
                                }
                            }
                        }
                        else
                        {
                            icon.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        // The attribute totals are recomputed from the same array after the slots are drawn.
        _ShowAttrTotalInfo(pageArray);
    }

    /// <summary>
    /// Joins attribute names and values into two label texts with one entry per line, so the type
    /// and number columns line up row by row; e.g. two attributes give two lines in each label.
    /// </summary>
    private void _ShowAttrTotalInfo(int[] pageArray)
    {
        if (PageAttrTotal != null)
        {
            PageAttrTotal.Show(pageArray);
            List<AttributeStringContent> attributeList = PageAttrTotal.GetAttributeList();
            if (attributeList != null)
            {
                string AttrType = string.Empty, AttrNum = string.Empty;
                for (int i = 0, max = attributeList.Count; i < max; i++)
                {
                    // Entries are first joined with a literal backslash-n, which is turned into a
                    // real line break just before each label is set.
                    AttrType += string.Format("{0}\\n", attributeList[i].Name);
                    AttrNum += string.Format("{0}\\n", attributeList[i].Value);
                }
                
                // Unity's bool conversion also treats a destroyed label as missing.
                if(lbType)
                {
                    AttrType = AttrType.Replace("\\n", "\n");
                    lbType.text = AttrType;
                }
                if(lbNum)
                {
                    AttrNum = AttrNum.Replace("\\n", "\n");
                    lbNum.text = AttrNum;
                }
            }
        }
    }
    #endregion

    #endregion

    #region PlayAnimation

    /// <summary>
    /// Re-lays out the list after a 0.1 second delay; skipped while inactive since the coroutine
    /// could not start.
    /// </summary>
    public void PlayListMoveAnim()
    {
        if (transPageRoot != null && this.gameObject.activeSelf)
        {
            StartCoroutine(UITools.DelayFresh(transPageRoot, 0.1f));
        }
    }
    #region Inscription Page
    /// <summary>
    /// 使用符文页ID查询符文页
    /// </summary>
    /// <param name="pageID">符文页ID</param>
    /// <returns></returns>
    public InscriptionPage GetGemPageByPageID(int pageID)
    {
        InscriptionPage curPage = null;
        for (int i = 0; i < mListGemPage.Count; i++)
        {
            if (mListGemPage[i].PageID == pageID)
            {
                curPage = mListGemPage[i];
                break;
            }
        }
        return curPage;
    }
    #endregion

    #endregion

    #region Click Callback

    #region Inscription Pages
    private void _OnClickPageItem(GameObject go)
    {
        if (transPageRoot != null)
        {
            // Every list item compares itself with the clicked one, then the clicked page's
            // inscriptions are shown.
            transPageRoot.BroadcastMessage("CheckIsChoosed", go, SendMessageOptions.DontRequireReceiver);
            InscriptionPageItem_UI Item = go.GetComponent<InscriptionPageItem_UI>();
            if (Item != null)
            {
                ShowPageEquipInscription(Item.CurrentPageID);
            }
        }
    }

    private void _OnClickNew(GameObject go)
    {
        Debug.Log("Click New");
        int count = mListGemPage.Count;
        int costType = 0;

        // Post-increment leaves nextNum equal to the current page count, so with two pages the
        // cost is asked for with index 2 and cost type 0.
        int nextNum = count++;
        // Kept in a field because the request is sent later, from the confirmation callback.
        strNewGemPageName = _CreateName(nextNum);

        int TypeNumber = _GetNewGemPageCost(nextNum, costType);
        string Icon = SpecialCharDefine.LittleDiamondIcon;
        string strMessage = _GetNewGemPageMessage(nextNum, Icon, TypeNumber);
        // _RequestNewGemPage runs only when the player confirms; no handler is given for the other
        // choice.
        PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowSpecialMessage(strMessage, _RequestNewGemPage, null);
    }

    private int _GetNewGemPageCost(int pageIndex, int costTye)
    {
        return TSingleton<InscriptionSystem>.GetInstance().NewGemPageCost(pageIndex, costTye);
    }
    private string _GetNewGemPageMessage(int num, string specialTag, int cost)
    {
        // UI string 29 receives the icon tag as {0} and the cost as {1}.
        string ret = UIStringHelper.GetUIStringInfo(29);
        return string.Format(ret, specialTag, cost);
    }
    private void _RequestNewGemPage()
    {
        TSingleton<InscriptionSystem>.GetInstance().ReqNewInscriptionPage(strNewGemPageName);
    }

    /// <summary>
    /// Appends 1, 2, 3 and so on to UI string 92 until the result matches no existing page name;
    /// e.g. if the names ending in 1 and 2 exist, the one ending in 3 is returned.
    /// </summary>
    private string _CreateName(int count)
    {
        int number = 1;
        string name = String.Format("{0}{1}", UIHelper.getString(92), number);
        while (!_IsValidName(name))
        {
            number++;
            name = String.Format("{0}{1}", UIHelper.getString(92), number);
        }
        return name;
    }

    private bool _IsValidName(string name)
    {
        // True only when the loop ran past the end without a match; an empty list makes every name
        // valid.
        bool ret = false;
        int i = 0;
        for (; i < mListGemPage.Count; i++)
        {
            if (mListGemPage[i].Name == name)
            {
                ret = false;
                break;
            }
        }
        if (i >= mListGemPage.Count)
        {
            ret = true;
        }
        return ret;
    }
    #endregion

    #region Button Check
    private void _OnClickCheck(GameObject go)
    {
        Debug.Log("click check");
        // Clicking again on the same page flips the direction, toggling the property panel open
        // and closed; switching to another page always plays forward first.
        if (iPrePageID == CurrentGemPageID)
        {
            bForward = !bForward;
        }
        else
        {
            bForward = true;
            iPrePageID = CurrentGemPageID;
        }
        if (mPropertyAnimation != null)
        {
            UIAnimationHelper.Instance.PlayAnimation(mPropertyAnimation, strCheckPropertyAnim, bForward, 1.0f);
        }
    } 
    #endregion

    #region Button Equip
    private void _OnClickEquip(GameObject go)
    {
        // Set before the callback so the next _InitWhenShow keeps the current page.
        bEquip = true;
        //符文页有改变，去掉引导
        TSingleton<GainWarnManager>.GetInstance().CancelGemEquipWarn();
        if (OnClickEquipCallback != null)
        {
            OnClickEquipCallback(CurrentGemPageID);
        }
    }

    public void AddOnClickEquipCallback(UnityEngine.Events.UnityAction<int> callback)
    {
        // Subscribers are chained with Delegate.Combine, so each one receives CurrentGemPageID, in
        // the order added.
        if (OnClickEquipCallback == null)
        {
            OnClickEquipCallback = callback;
        }
        else
        {
            OnClickEquipCallback = (UnityEngine.Events.UnityAction<int>)System.Delegate.Combine(OnClickEquipCallback, callback);
        }
    }

    public void RemoveOnClickEquipCallback(UnityEngine.Events.UnityAction<int> callback)
    {
        if (OnClickEquipCallback != null)
        {
            // Delegate.Remove yields null when the removed callback was the only one, which clears
            // the field.
            System.Delegate d = (UnityEngine.Events.UnityAction<int>)System.Delegate.Remove(OnClickEquipCallback, callback);
            if (d == null)
            {
                OnClickEquipCallback = null;
            }
            else
            {
                OnClickEquipCallback = (UnityEngine.Events.UnityAction<int>)System.Delegate.Remove(OnClickEquipCallback, callback);
            }
        }
    }
    #endregion 
    #endregion

    #region Notify Callback
    private void _OnNotifyInscriptionPageListChanged(IList<InscriptionPage> list)
    {
        // The argument only gates the refresh; the contents are re-read from the inscription
        // system.
        if (list == null)
        {
            return;
        }
        mListGemPage.Clear();
        mListGemPage.AddRange(TSingleton<InscriptionSystem>.GetInstance().InscriptionPageList);
        // Items are rebuilt but no page is reselected, so the slot view keeps its current page.
        _ShowPageList();
    }

    private void _OnNotifyUpdateEquipSetting(object param)
    {
        // Redraws the current page's slots and totals when the equip info changes.
        ShowPageEquipInscription(CurrentGemPageID);
    }
    #endregion
}
