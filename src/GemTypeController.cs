/*
 * Shows a foldable list of gem entries for one gem type and reports clicks through two callbacks.
 * Awake copies the prefab, type and enabled flag from XDataGemTypeController, then finds the
 * switch buttons and tween root by path, so those children must exist before any update.
 * UpdateGemList sorts the entries, builds one child per entry under Root, then applies the switch
 * state, so the gem root's visibility ends up matching IsOpen. OnClick flips IsOpen and passes the
 * new state and type to OnClickCallBack. Clicking an item passes that item's SameInscriptionItem
 * to OnClickGemItemCallback.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.InscriptionSystem;
using UnityEngine;
using UnityEngine.Events;
using xGameUtility;
using static selneRo.GameLogic.Others.GemSystem.GemItemInfo;

public class GemTypeController : MonoBehaviour
{
    private GameObject GemItemPrefab;

    private GemType _currentGemType;
    public GemType CurrentGemType { get { return _currentGemType; } private set { _currentGemType = value; } }

    private bool _bIsOpen = false;
    public bool IsOpen { get { return _bIsOpen; } private set { _bIsOpen = value; } }

    public UnityAction<bool, GemType> OnClickCallBack = null;
    public UnityAction<SameInscriptionItem> OnClickGemItemCallback = null;

    #region Component

    private int iGemCount = 0;
    private Transform Root = null;
    private GameObject objGemRoot = null;
    private GameObject objSwitch = null;
    private GameObject objOpen = null;
    private GameObject objClose = null;

    private UIScrollView uiScrollView = null;
    private UITable uiTable = null;

    #endregion

    private void Awake()
    {
        // Without this data component the prefab stays null, and _ShowGemListInfo then returns
        // without building anything.
        XDataGemTypeController daGemType = GetComponent<XDataGemTypeController>();
        if (daGemType != null)
        {
            this.enabled = daGemType.enabled;
            CurrentGemType = daGemType.CurrentGemType;
            this.GemItemPrefab = daGemType.GemItemPrefab;
        }

        this._Init();
    }

    private void _Init()
    {
        this._InitComponent();
        IsOpen = false;
    }

    private void _InitComponent()
    {
        // Except for Root, each Find result is read through .gameObject, so a missing child throws
        // a NullReferenceException during Awake.
        Transform transform = this.transform;
        Root = transform.Find("Tween/Root");
        objGemRoot = transform.Find("Tween").gameObject;
        objSwitch = transform.Find("Button_Switch").gameObject;
        objOpen = transform.Find("Button_Switch/Open").gameObject;
        objClose = transform.Find("Button_Switch/Close").gameObject;
    }

    public void UpdateGemList(List<SameInscriptionItem> list)
    {
        this._ShowGemListInfo(list);
        this._SetSwitchState();
    }

    private void _ShowGemListInfo(List<SameInscriptionItem> list)
    {
        // On this early return iGemCount keeps its previous value, and UpdateGemList's following
        // _SetSwitchState still uses it.
        if (Root == null || GemItemPrefab == null)
        {
            return;
        }

        if (list != null)
        {
            this.iGemCount = list.Count;
            // Sorting reorders the caller's own list object in place.
            this._SortInscriptiontList(ref list);
        }
        else
        {
            this.iGemCount = 0;
        }

        // Root's children are read by index right after this call, one child per entry.
        UIHelper.PreparePrefab(this.Root, this.iGemCount, this.GemItemPrefab);
        for (int i = 0, len = this.iGemCount; i < len; i++)
        {
            SameInscriptionItem _item = list[i];
            if (Root.childCount < i)
            {
                break;
            }
            Transform _trans = Root.GetChild(i);
            // Assigning the handler rather than adding it keeps repeated updates from stacking
            // click handlers on a reused child.
            UIEventListener.Get(_trans.gameObject).onClick = this._OnClickGemItem;
            _trans.GetComponent<GemItem>().UpdateItemInfo(_item);
        }

        if (this.iGemCount > 0)
        {
            // UpdateGemList's next step, _SetSwitchState, hides this root again when IsOpen is
            // false.
            objGemRoot.SetActive(true);
        }

        this.RepositionTable();
    }

    public void RepositionTable()
    {
        if (Root != null)
        {
            // The table is looked up once and cached. Setting repositionNow asks it to lay out its
            // children again.
            if (uiTable == null)
                uiTable = Root.GetComponent<UITable>();
            if (uiTable != null)
            {
                uiTable.repositionNow = true;
            }
        }
    }

    private void _ResetPosition()
    {
        if (Root != null)
        {
            if (uiScrollView == null)
                uiScrollView = Root.parent.GetComponent<UIScrollView>();
            if (uiScrollView != null)
            {
                uiScrollView.ResetPosition();
            }
        }
    }

    private void _SortInscriptiontList(ref List<SameInscriptionItem> list)
    {
        if (list == null)
        {
            return;
        }
        // Orders by descending SpellLevel, then descending prop ID, then descending Duration. For
        // example, levels 3 and 2 put the level-3 gem first, and equal levels with IDs 1005 and
        // 1002 put 1005 first. If either prop lookup returns null, the pair compares as equal.
        list.Sort(delegate(SameInscriptionItem Ins1, SameInscriptionItem Ins2)
        {
            var InsProp1 = TSingleton<selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp.BattlePropManager>.GetInstance().GetData(Ins1.ItemID);
            var InsProp2 = TSingleton<selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp.BattlePropManager>.GetInstance().GetData(Ins2.ItemID);
            if (InsProp1 != null && InsProp2 != null)
            {
                if (InsProp1.SpellLevel > InsProp2.SpellLevel)
                {
                    return -1;
                }
                if (InsProp1.SpellLevel < InsProp2.SpellLevel)
                {
                    return 1;
                }
                if (InsProp1.ID > InsProp2.ID)
                {
                    return -1;
                }
                if (InsProp1.ID < InsProp2.ID)
                {
                    return 1;
                }
                if (Ins1.Duration > Ins2.Duration)
                {
                    return -1;
                }
                if (Ins1.Duration < Ins2.Duration)
                {
                    return 1;
                }
                return 0;
            }
            return 0;
        });
    }

    private void _SetSwitchState()
    {
        // With entries, Open shows while closed and Close while open, and the gem root follows
        // IsOpen. With none, both the switch and the root are hidden.
        if (this.iGemCount > 0)
        {
            objSwitch.SetActive(true);
            objOpen.SetActive(!IsOpen);
            objClose.SetActive(IsOpen);
            objGemRoot.SetActive(IsOpen);
        }
        else
        {
            objSwitch.SetActive(false);
            objGemRoot.SetActive(false);
        }
    }

    public void SetSwitchStateByIsOpen(bool bOpen)
    {
        // Acts only when the switch itself is active, and sets the icons from the stored IsOpen
        // value.
        if (objSwitch != null && objSwitch.activeSelf)
        {
            objOpen.SetActive(!IsOpen);
            objClose.SetActive(IsOpen);
        }
    }

    public void AddOnClickCallBack(UnityAction<bool, GemType> callback)
    {
        if (OnClickCallBack == null)
        {
            OnClickCallBack = callback;
        }
        else
        {
            OnClickCallBack += callback;
        }
    }

    public void RemoveOnClickCallBack(UnityAction<bool, GemType> callback)
    {
        // Removing the last subscriber leaves the field null, which the click handlers check
        // before invoking it.
        if (OnClickCallBack != null)
        {
            OnClickCallBack -= callback;
        }
    }

    public void AddOnClickGemItemCallback(UnityAction<SameInscriptionItem> callback)
    {
        if (OnClickGemItemCallback == null)
        {
            OnClickGemItemCallback = callback;
        }
        else
        {
            OnClickGemItemCallback += callback;
        }
    }

    public void RemoveOnClickGemItemCallback(UnityAction<SameInscriptionItem> callback)
    {
        if (OnClickGemItemCallback != null)
        {
            OnClickGemItemCallback -= callback;
        }
    }

    private void OnClick()
    {
        // The flip happens before the callback, so listeners receive the new state.
        this.IsOpen = !this.IsOpen;
        this._SetSwitchState();
        if (OnClickCallBack != null)
        {
            OnClickCallBack(IsOpen, CurrentGemType);
        }
    }

    private void _OnClickGemItem(GameObject go)
    {
        // The clicked object must carry a GemItem, and its CurrentSameInsItems is what listeners
        // receive.
        GemItem _script = go.GetComponent<GemItem>();
        SameInscriptionItem _items = _script.CurrentSameInsItems;
        if (OnClickGemItemCallback != null)
        {
            OnClickGemItemCallback(_items);
        }
    }
}
