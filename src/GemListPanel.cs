/*
 * Shows the player's gems as lists grouped by gem type, filtered by a level popup, and turns a
 * click on a gem group into an equip, fusion or polish step depending on the list type read from
 * the editor data. Awake copies the editor references and hooks listeners. Each Show rebuilds the
 * type-to-controller map and refreshes every type's list from the InscriptionSystem singleton.
 * Selecting a group changes temporary state in that singleton (a temp equip or a temp consume),
 * refreshes all lists again, then invokes the matching public callback. The stored page id, level
 * filter and list type feed every refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.UIScript;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo;
using static selneRo.GameLogic.Others.GemSystem.GemItemInfo;

public class GemListPanel : NGUIBasePanel 
{
    #region member var

    // common
    private string[] GemLevelArray = { UIHelper.getString(311), UIHelper.getString(312), UIHelper.getString(313), UIHelper.getString(314), UIHelper.getString(315), UIHelper.getString(316) };
    private Transform GemListRoot = null;												// the root of mane gem list
    private GemTypeController[] GemTypes = null;															// gem type
    private PopupMenuPanel GemLevelsPopupList = null;									// show the levels choose list

    /// <summary>
    /// Maps each gem type to the controller that shows it. When two controllers report the same
    /// type only the first is kept, so the second never receives list updates.
    /// </summary>
    private Dictionary<GemType, GemTypeController> mDicGemType = new Dictionary<GemType, GemTypeController>();

    public GemListType CurrentGemListType { get; private set; }	// the type of current gem list

    public GemTypeController CurrentActiveGemType { get; private set; }	//上一个打开的宝石类型

    public int CurrentGemPageID { get; private set; }				// the ID of the Gem page
    /// <summary>
    /// Holds the enum's default value until the level popup changes it; every refresh passes it as
    /// the level argument.
    /// </summary>
    public GemLevelType CurrentGemLevelType { get; private set; }         // the gem level filter	 

    // component
    private UITable uiTabel = null;

    // onCallBack
    public UnityEngine.Events.UnityAction<InscriptionItem> OnSeclectedEquipGemItemCallback;
    public UnityEngine.Events.UnityAction<InscriptionItem> OnSeclectedFusionGemItemCallback;
    public UnityEngine.Events.UnityAction<InscriptionItem> OnSeclectedPolishGemItemCallback;

    // 记录玩家当前选择的宝石组 
    private SameInscriptionItem CurrentSelectedSameGemItems = null;

    #endregion

    #region override function


    /// <summary>
    /// References are copied from the editor data component before _Init runs, because _Init hooks
    /// listeners on exactly these objects. A GemTypeController or PopupMenuPanel is added where a
    /// referenced object lacks one. Without the editor data, GemTypes and the popup stay null and
    /// every later step skips them.
    /// </summary>
    protected override void Awake()
    {
        // init editor's info
        XDataGemListPanel temp = this.GetComponent<XDataGemListPanel>();
        if (temp != null)
        {
            this.enabled = temp.enabled;

            int typeCount = temp.GemTypes.Length;
            GemTypes = new GemTypeController[typeCount];
            for (int i = 0; i < typeCount; i++)
            {
                GemTypes[i] = temp.GemTypes[i].gameObject.GetComponent<GemTypeController>();
                if (GemTypes[i] == null)
                {
                    GemTypes[i] = temp.GemTypes[i].gameObject.AddComponent<GemTypeController>();
                }
            }

            GemLevelsPopupList = temp.GemLevelsPopupList.gameObject.GetComponent<PopupMenuPanel>();
            if (GemLevelsPopupList == null)
            {
                GemLevelsPopupList = temp.GemLevelsPopupList.gameObject.AddComponent<PopupMenuPanel>();
            }

            CurrentGemListType = temp.listType;
            GemListRoot = temp.GemListRoot;
        }

        _Init();
        base.Awake();
    }

    /// <summary>
    /// The page id is kept so that later refreshes from the level popup, equip responses and
    /// selections reuse it; the default -1 is passed unchanged to the inscription queries.
    /// </summary>
    public void Show(int gemPageId = -1)
    {
        base.Show();
        CurrentGemPageID = gemPageId;
        _InitWhenShow(gemPageId);
    }

    public override bool Hide()
    {
        return base.Hide();
    }

    /// <summary>
    /// Unhooks the event and controller callbacks so they no longer call into a destroyed panel,
    /// then empties the type map.
    /// </summary>
    protected override void OnDestroy()
    {
        _RemoveListeners();
        _Reset();
        base.OnDestroy();
    }

    #endregion

    #region init
    private void _Init()
    {
        _InitComponent();
        _InitListeners();
        _InitGemTypeDictionary();
    }

    private void _InitComponent()
    {
        if (GemListRoot != null)
        {
            uiTabel = GemListRoot.GetComponent<UITable>();
        }
    }

    /// <summary>
    /// Registers with the UILogicManager singleton for equip responses, and with every gem type
    /// controller and the level popup. _RemoveListeners undoes each of these one for one, so any
    /// listener added here needs a matching removal there.
    /// </summary>
    private void _InitListeners()
    {
        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NotifyEquipInscriptionResp, _OnNotifyEquipResult);

        if (GemTypes != null)
        {
            for (int i = 0, imax = GemTypes.Length; i < imax; i++)
            {
                GemTypes[i].AddOnClickCallBack(_OnClickGemTypeCallBack);
                GemTypes[i].AddOnClickGemItemCallback(_OnClickGemItemCallback);
            }
        }

        if (GemLevelsPopupList != null)
        {
            GemLevelsPopupList.OnChanged += _OnChangedGemLevel;
        }
    }

    private void _RemoveListeners()
    {
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NotifyEquipInscriptionResp, _OnNotifyEquipResult);

        if (GemTypes != null)
        {
            for (int i = 0, imax = GemTypes.Length; i < imax; i++)
            {
                GemTypes[i].RemoveOnClickCallBack(_OnClickGemTypeCallBack);
                GemTypes[i].RemoveOnClickGemItemCallback(_OnClickGemItemCallback);
            }
        }


        if (GemLevelsPopupList != null)
        {
            GemLevelsPopupList.OnChanged -= _OnChangedGemLevel;
        }
    }

    /// <summary>
    /// Clearing first lets this run again on every Show without Add throwing on an existing key.
    /// </summary>
    private void _InitGemTypeDictionary()
    {
        if (GemTypes != null)
        {
            mDicGemType.Clear();

            for (int i = 0, imax = GemTypes.Length; i < imax; i++)
            {
                GemType type = GemTypes[i].CurrentGemType;
                if (!mDicGemType.ContainsKey(type))
                {
                    mDicGemType.Add(type, GemTypes[i]);
                }
            }
        }
    }

    private void _Reset()
    {
        mDicGemType.Clear();
    }
    #endregion

    #region res
    private void _InitWhenShow(int gemPageId = -1)
    {
        // the colours again: each GemTypeController copies its colour in its own Awake, after this panel's
        _InitGemTypeDictionary();
        UpdateAllGemTypeList(gemPageId);
    }

    // update gem type list info
    public void UpdateAllGemTypeList(int gemPageId = -1)
    {
        _ModifyPopupListContent();

        foreach (GemType type in mDicGemType.Keys)
        {
            UpdateGemTypeList((int)CurrentGemLevelType, type, CurrentGemListType, gemPageId);
        }

        _ResetTablePostion();
    }

    /// <summary>
    /// The grouped list is built even when the type has no controller. A null result (no gems of
    /// that level and type) is handed to the controller as is.
    /// </summary>
    public void UpdateGemTypeList(int level, GemType type, GemListType listType, int gemPageId = -1)
    {
        List<SameInscriptionItem> sameGemItemList = _GemSameGemItemList(level, type, listType, gemPageId);
        if (mDicGemType.ContainsKey(type))
        {
            mDicGemType[type].UpdateGemList(sameGemItemList);
        }
    }

    /// <summary>
    /// Setting repositionNow makes the NGUI table rearrange its children on its next update rather
    /// than at once.
    /// </summary>
    private void _ResetTablePostion()
    {
        if (uiTabel != null)
        {
            uiTabel.repositionNow = true;
        }
    }

    /// <summary>
    /// Limits the popup to the levels the player owns. With an owned max level of 2, temp gets
    /// three entries, GemLevelArray[0] to [2].
    /// </summary>
    private void _ModifyPopupListContent()
    {
        if (GemLevelsPopupList != null)
        {
            // get the max level of own gem
            int ownMaxGemLevel = TSingleton<InscriptionSystem>.GetInstance().GetMaxLevelOfOwnInscriptions();

            string[] temp = new string[ownMaxGemLevel + 1];
            for (int i = 0; i <= ownMaxGemLevel; i++)
            {
                temp[i] = GemLevelArray[i];
            }

            GemLevelsPopupList.ModifyContents(temp);
        }
    }

    private Dictionary<int, List<InscriptionItem>> _GetGemDicByGemLevel(int level)
    {
        return TSingleton<InscriptionSystem>.GetInstance().GetInscriptionListByLevel(level);
    }

    /// <summary>
    /// Looks up the singleton's items of one level, keyed by the integer value of the gem type.
    /// Returns null when that level has no dictionary or the type has no entry.
    /// </summary>
    private List<InscriptionItem> _GetGemListByLevelAndType(int level, GemType type)
    {
        int iType = (int)type;
        Dictionary<int, List<InscriptionItem>> gemDics = _GetGemDicByGemLevel(level);
        if (gemDics != null && gemDics.ContainsKey(iType))
        {
            return gemDics[iType];
        }
        return null;
    }

    /// <summary>
    /// Groups identical items through the singleton. The Inscription list passes false and the page
    /// id; the other list types pass true and no page id, so only the inscription list depends on
    /// the current page. Returns null when there are no items of this level and type.
    /// </summary>
    private List<SameInscriptionItem> _GemSameGemItemList(int level, GemType type, GemListType listType, int gemPageId = -1)
    {
        List<InscriptionItem> gemList = _GetGemListByLevelAndType(level, type);
        if (gemList != null)
        {
            if (listType == GemListType.Inscription)
            {
                return TSingleton<InscriptionSystem>.GetInstance().GetSameInscriptionItemList(gemList, false, gemPageId);
            }
            else
            {
                return TSingleton<InscriptionSystem>.GetInstance().GetSameInscriptionItemList(gemList, true);
            }
        }
        return null;
    }
    #endregion

    #region event CallBack

    /// <summary>
    /// Popup index i becomes GemLevelType i, so the popup order must match the enum order. The
    /// popup contents are not rebuilt here, unlike in UpdateAllGemTypeList.
    /// </summary>
    private void _OnChangedGemLevel()
    {
        int temp = GemLevelsPopupList.Index;
        CurrentGemLevelType = (GemLevelType)temp;

        foreach (GemType type in mDicGemType.Keys)
        {
            UpdateGemTypeList((int)CurrentGemLevelType, type, CurrentGemListType, CurrentGemPageID);
        }
        _ResetTablePostion();
    }

    /// <summary>
    /// The refresh runs only for list types other than Inscription. The inscription list already
    /// refreshes itself right after setting a temp equip in _DealSelectedGemItem.
    /// </summary>
    private void _OnNotifyEquipResult(object param)
    {
        if (CurrentGemListType != GemListType.Inscription)
        {
            UpdateAllGemTypeList(CurrentGemPageID);
        }
    }

    // 当gemType被点击时的回调
    private void _OnClickGemTypeCallBack(bool bOpen, GemType type)
    {
        // Opening a type closes the previously active one, so at most one type is expanded at a
        // time. Closing leaves CurrentActiveGemType pointing at the closed controller. The outer
        // table is repositioned in both cases.
        if (bOpen)
        {
            if (mDicGemType.ContainsKey(type))
            {
                if (CurrentActiveGemType != null && CurrentActiveGemType != mDicGemType[type])
                {
                    CurrentActiveGemType.SetSwitchStateByIsOpen(false);
                }

                CurrentActiveGemType = mDicGemType[type];
                CurrentActiveGemType.RepositionTable();
            }
        }
        _ResetTablePostion();
    }

    private void _OnClickGemItemCallback(SameInscriptionItem sameGemItem)
    {
        _DealSelectedGemItem(CurrentGemListType, sameGemItem);
    }

    #endregion

    #region interface

    /// <summary>
    /// Assigns the first listener and chains later ones, so every added listener runs on each
    /// selection. The fusion and polish pairs below follow the same pattern.
    /// </summary>
    public void AddOnSelectedEquipGemItemCallback(UnityEngine.Events.UnityAction<InscriptionItem> callback)
    {
        if (OnSeclectedEquipGemItemCallback == null)
        {
            OnSeclectedEquipGemItemCallback = callback;
        }
        else
        {
            OnSeclectedEquipGemItemCallback += callback;
        }
    }

    /// <summary>
    /// Removing a delegate that was never added leaves the chain unchanged.
    /// </summary>
    public void RemoveOnSelectedEquipGemItemCallback(UnityEngine.Events.UnityAction<InscriptionItem> callback)
    {
        if (OnSeclectedEquipGemItemCallback != null)
        {
            OnSeclectedEquipGemItemCallback -= callback;
        }
    }

    public void AddOnSelectedFusionGemItemCallback(UnityEngine.Events.UnityAction<InscriptionItem> callback)
    {
        if (OnSeclectedFusionGemItemCallback == null)
        {
            OnSeclectedFusionGemItemCallback = callback;
        }
        else
        {
            OnSeclectedFusionGemItemCallback += callback;
        }
    }

    public void RemoveOnSelectedFusionGemItemCallback(UnityEngine.Events.UnityAction<InscriptionItem> callback)
    {
        if (OnSeclectedFusionGemItemCallback != null)
        {
            OnSeclectedFusionGemItemCallback -= callback;
        }
    }


    public void AddOnSelectedPolishGemItemCallback(UnityEngine.Events.UnityAction<InscriptionItem> callback)
    {
        if (OnSeclectedPolishGemItemCallback == null)
        {
            OnSeclectedPolishGemItemCallback = callback;
        }
        else
        {
            OnSeclectedPolishGemItemCallback += callback;
        }
    }

    public void RemoveOnSelectedPolishGemItemCallback(UnityEngine.Events.UnityAction<InscriptionItem> callback)
    {
        if (OnSeclectedPolishGemItemCallback != null)
        {
            OnSeclectedPolishGemItemCallback -= callback;
        }
    }

    /// <summary>
    /// Only the group's first item decides type and level. Inscription lists set a temporary equip
    /// on the current page. Fusion lists add a temp consume when the levels fit. Polish lists add a
    /// temp consume when the singleton allows it. A null or empty group does nothing.
    /// </summary>
    private void _DealSelectedGemItem(GemListType listType, SameInscriptionItem sameGemItems)
    {
        if (sameGemItems == null || sameGemItems.SameItemList.Count <= 0)
        {
            return;
        }

        CurrentSelectedSameGemItems = sameGemItems;

        InscriptionItem gemItem = sameGemItems.SameItemList[0];
        int gemType = (int)_GetGemItemType(gemItem);
        int gemLevel = _GetGemItemLevel(gemItem);


        if (listType == GemListType.Inscription)
        {
            // The current page must accept this gem type; otherwise tip 18 is shown and nothing
            // changes.
            if (TSingleton<InscriptionSystem>.GetInstance().IsEquipInscriptionOfType(CurrentGemPageID, gemType))
            {
                // Picks the first copy that is not already in a temp slot. If every copy is
                // placed, nothing happens and no tip is shown.
                InscriptionItem toChangeItem = _FindFillEquipGemItem(sameGemItems);
                if (toChangeItem != null)
                {
                    TSingleton<InscriptionSystem>.GetInstance().SetTempEquipInscription(CurrentGemPageID, gemType, toChangeItem.InstanceID);
                    UpdateAllGemTypeList(CurrentGemPageID);

                    if (OnSeclectedEquipGemItemCallback != null)
                    {
                        OnSeclectedEquipGemItemCallback(toChangeItem);
                    }
                }
            }
            else
            {
                // 现在不能镶嵌这种宝石上去,并提示
                string strTips = UIStringHelper.GetUIStringInfo(18);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(strTips, MessageTipType.Default);
            }
        }
        else if (listType == GemListType.Fusion)
        {
            // A gem can join the fusion when its level equals the level already in temp consume,
            // or when that level is 0, which lets a gem of any level in. Example: with level 3
            // already consumed, a level 3 gem passes and a level 2 gem gets tip 142.
            if (gemLevel == TSingleton<InscriptionSystem>.GetInstance().GetLevelFromTempConsumeByType() ||
               TSingleton<InscriptionSystem>.GetInstance().GetLevelFromTempConsumeByType() == 0)
            {
                // the level must < max level
                if (gemLevel < 5)
                {
                    // 能熔合时候才添加
                    if (TSingleton<InscriptionSystem>.GetInstance().IsAddToTempConsumeInFusion())
                    {
                        _TempConsumeGemItem(gemItem, GemListType.Fusion);
                    }
                }
                else
                {
                    // 已经是该类宝石的最高等级了,不可熔合
                    int InfoID = 0;

                    if (gemLevel >= 5)
                    {
                        InfoID = 141;
                    }
                    else
                    {
                        InfoID = 142;
                    }

                    string strTips = UIStringHelper.GetErrorInfo(InfoID);
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(strTips, MessageTipType.Default);
                }
            }
            else
            {
                // highest level or level not the same, show the error
                int InfoID = 0;

                // Level differs from the temp consume level: tip 141 is shown for level 5 and
                // above, tip 142 for lower levels.
                if (gemLevel >= 5)
                {
                    InfoID = 141;
                }
                else
                {
                    InfoID = 142;
                }

                string strTips = UIStringHelper.GetErrorInfo(InfoID);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(strTips, MessageTipType.Default);
            }

        }
        else if (listType == GemListType.Polish)
        {
            // 能抛光时候才抛光
            if (TSingleton<InscriptionSystem>.GetInstance().IsAddToTempConsumeInPolish())
            {
                _TempConsumeGemItem(gemItem, GemListType.Polish);
            }
        }
    }

    /// <summary>
    /// Walks the group until _IsFillEquip reports an item missing from TempEquipInscriptionArray,
    /// and returns that item. Example: for group [A, B, C] with A and B in the array, C is
    /// returned; if all three are in it, the index reaches 3 and null is returned.
    /// </summary>
    private InscriptionItem _FindFillEquipGemItem(SameInscriptionItem sameGemItem)
    {
        if (sameGemItem == null || sameGemItem.SameItemList.Count <= 0)
        {
            return null;
        }

        // 现在策划新加了个需求,已经镶嵌了的宝石，不能被镶嵌到其他凹槽里。
        // 所以需要检测当前能镶嵌的宝石到底是哪个
        int index = 0;
        InscriptionItem temp = sameGemItem.SameItemList[index];
        while (!_IsFillEquip(TSingleton<InscriptionSystem>.GetInstance().TempEquipInscriptionArray, temp.InstanceID))
        {
            index++;
            if (index >= sameGemItem.SameItemList.Count)
            {
                break;
            }
            temp = sameGemItem.SameItemList[index];
        }

        if (index >= sameGemItem.SameItemList.Count)
        {
            return null;
        }

        return temp;
    }

    /// <summary>
    /// Returns true when InstanceID does not appear in the list and false when it does. A null list
    /// or an InstanceID of 0 also gives false, so such items are never picked.
    /// </summary>
    private bool _IsFillEquip(int[] list, int InstanceID)
    {
        bool bIsFillEquip = false;
        if (list == null || InstanceID == 0)
        {
            return bIsFillEquip;
        }

        int index = 0;
        for (; index < list.Length; index++)
        {
            if (list[index] == InstanceID)
            {
                bIsFillEquip = false;
                break;
            }
        }

        // The loop reaches list.Length only when no entry matched.
        if (index >= list.Length)
        {
            bIsFillEquip = true;
        }

        return bIsFillEquip;
    }

    /// <summary>
    /// Records the consume in the singleton and refreshes every list so they reflect the new temp
    /// state. It then notifies the listener for the matching list type; an Inscription list type
    /// invokes no callback.
    /// </summary>
    private void _TempConsumeGemItem(InscriptionItem gemItem, GemListType listType)
    {
        if (gemItem == null)
        {
            return;
        }

        TSingleton<InscriptionSystem>.GetInstance().TempConsumeInscription(gemItem.InstanceID);
        UpdateAllGemTypeList(CurrentGemPageID);

        if (listType == GemListType.Fusion)
        {
            if (this.OnSeclectedFusionGemItemCallback != null)
            {
                this.OnSeclectedFusionGemItemCallback(gemItem);
            }
        }
        else if (listType == GemListType.Polish)
        {
            if (this.OnSeclectedPolishGemItemCallback != null)
            {
                this.OnSeclectedPolishGemItemCallback(gemItem);
            }
        }
    }

    /// <summary>
    /// Reads the gem's SubClass from its battle prop data and casts it to GemType. A null item or a
    /// missing prop falls back to GemType_Red.
    /// </summary>
    private GemType _GetGemItemType(InscriptionItem item)
    {
        if (item == null)
        {
            return GemType.GemType_Red;
        }
        BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(item.ID);
        if (prop != null)
        {
            return (GemType)prop.SubClass;
        }
        return GemType.GemType_Red;
    }

    /// <summary>
    /// The level is the prop's SpellLevel; a null item or a missing prop gives 0.
    /// </summary>
    private int _GetGemItemLevel(InscriptionItem item)
    {
        if (item == null)
        {
            return 0;
        }

        BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(item.ID);
        if (prop != null)
        {
            return prop.SpellLevel;
        }

        return 0;
    }
    #endregion
}
