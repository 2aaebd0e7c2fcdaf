/*
 * Builds a list of hero entries from store data and keeps it in step with the player's heroes.
 * InitShow, and every "UPDATE_USER_HERO" event from UserData, reloads the hero items from the
 * store and then rebuilds the children under root. Heroes the player can use are placed first.
 * Each built HeroItem is cached by item ID so warn markers can be toggled later. A click records
 * the chosen store item and hero ID, broadcasts "ClickHeroItem" down root, then raises the
 * ClickHeroItem event. The listener added in Awake is removed in OnDestroy.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;

public class HeroListPanel : MonoBehaviour
{
    public delegate void ClickHeroItemHandler();
    /// <summary>
    /// Raised with no arguments after the selection properties are updated, so subscribers read
    /// choosedHeroID and choosedHeroItem.
    /// </summary>
    public event ClickHeroItemHandler ClickHeroItem;//处理响应事件

    public Transform root;
    public GameObject heroPrefab;

    /// <summary>
    /// Assigned only in _OnClickHeroItem and stays 0 until the first click.
    /// </summary>
    public int choosedHeroID { get; private set; }
    public StoreItem choosedHeroItem { get; private set; }

    private List<StoreItem> mAllHeroList = new List<StoreItem>();

    /// <summary>
    /// Keyed by store item ID. Entries are replaced, not removed, when the list is rebuilt, and are
    /// only cleared in OnDestroy.
    /// </summary>
    private Dictionary<int, HeroItem> mHeroItemDic = new Dictionary<int, HeroItem>();

    void Awake()
    {
        // When an XDataHeroListPanel sits on the same object, its enabled state, root and prefab
        // are copied in before the listener is registered.
        XDataHeroListPanel self = GetComponent<XDataHeroListPanel>();
        if (self != null)
        {
            enabled = self.enabled;
            root = self.root;
            heroPrefab = self.heroPrefab;
        }

        _Init();
    }

    void OnDestroy()
    {
        _RemoveListener();

        mAllHeroList.Clear();
        mHeroItemDic.Clear();
    }

    void _Init()
    {
        _InitListener();
    }

    void _InitListener()
    {
        xGameUtility.TSingleton<UserData>.GetInstance().AddEventListener("UPDATE_USER_HERO", _OnNotifyUpdateHero);
    }

    void _RemoveListener()
    {
        xGameUtility.TSingleton<UserData>.GetInstance().RemoveEventListener("UPDATE_USER_HERO", _OnNotifyUpdateHero);
    }

    public void SetHerosWarn(IList<int> heroList, bool bActive)
    {
        for (int i = 0; i < heroList.Count; i++)
        {
            int heroId = heroList[i];

            SetHeroWarn(heroId, bActive);
        }
    }

    public void SetHeroWarn(int heroId, bool bActive)
    {
        // IDs with no built item are skipped silently, so calling this before UpdateHeroList has
        // any effect.
        if (mHeroItemDic.ContainsKey(heroId))
        {
            mHeroItemDic[heroId].SetWarnState(bActive);
        }
    }

    public void InitShow()
    {
        // The data must be loaded before the list is built; UpdateHeroList alone only re-sorts and
        // redraws the current data.
        _GetAllHeroList();

        UpdateHeroList();
    }

    /// <summary>
    /// 这个更新只会更新列表头像
    /// </summary>
    public void UpdateHeroList()
    {
        // If either reference is missing, nothing is built and the cache is left as it was.
        if (root == null || heroPrefab == null)
        {
            return;
        }

        // Sorting runs on every update, so a change in which heroes the player owns reorders the
        // list.
        _SortHeroList(mAllHeroList);

        UIHelper.PreparePrefab(root, mAllHeroList.Count, heroPrefab);

        for (int i = 0, imax = mAllHeroList.Count; i < imax; ++i)
        {
            StoreItem item = mAllHeroList[i];

            // If root has fewer children than there are list entries, the remaining entries are
            // not shown.
            if (root.childCount <= i)
            {
                break;
            }

            Transform child = root.GetChild(i);

            HeroItem heroItem = child.GetComponent<HeroItem>();

            if (heroItem != null)
            {
                heroItem.UpdateHeroItem(item);
                _CacheHeroItem(item.ItemID, heroItem);
            }

            // The handler is assigned rather than added, so repeated rebuilds do not stack click
            // handlers.
            UIEventListener.Get(child.gameObject).onClick = _OnClickHeroItem;
        }

        // DontRequireReceiver means no error is raised when nothing handles the message.
        root.SendMessage("Reposition", SendMessageOptions.DontRequireReceiver);
        transform.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
    }

    public void DelayFresh(float waitTime)
    {
        // The coroutine is started by name and waits waitTime seconds before it forces a redraw.
        StartCoroutine("_DelayFreshUI", waitTime);
    }

    IEnumerator _DelayFreshUI(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        if (this.root != null)
        {
            UIWidget[] widgets = this.root.GetComponentsInChildren<UIWidget>();
            for (int i = 0, imax = widgets.Length; i < imax; i++)
            {
                // Marks each NGUI widget under root as changed, so that it is redrawn on the next
                // update.
                widgets[i].MarkAsChanged();
            }
        }
        transform.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
    }

    public void ClickFristHeroItem()
    {
        // Selects whichever item comes first after sorting. That is the owned hero with the lowest
        // ID or, if none are owned, the lowest ID overall.
        if (root != null && root.childCount > 0)
        {
            GameObject firstGO = root.GetChild(0).gameObject;

            _OnClickHeroItem(firstGO);
        }
    }

    public void ClickHeroByHeroID(int heroId)
    {
        if (root != null && root.childCount > 0)
        {
            // The loop does not stop at a match. If several children carry the ID, each one is
            // clicked in turn and the last one stays selected.
            for (int i = 0, imax = root.childCount; i < imax; i++)
            {
                HeroItem itemId = root.GetChild(i).GetComponent<HeroItem>();

                if (itemId != null && itemId.currentHeroID == heroId)
                {
                    _OnClickHeroItem(root.GetChild(i).gameObject);
                }
            }
        }
    }

    void _OnClickHeroItem(GameObject go)
    {
        HeroItem heroItem = go.GetComponent<HeroItem>();

        // A GameObject without a HeroItem is ignored and the current selection stays unchanged.
        if (root != null && heroItem != null)
        {
            choosedHeroItem = heroItem.currentStoreItem;
            choosedHeroID = heroItem.currentHeroID;

            root.BroadcastMessage("ClickHeroItem", choosedHeroID);

            if (ClickHeroItem != null)
                ClickHeroItem();
        }
    }

    //获得角色列表
    void _GetAllHeroList()
    {
        // Keeps only store items of type HERO that have DynamicCharactorData. If the store returns
        // null, the previous list is kept.
        StoreItem[] items = xGameUtility.TSingleton<GameStoreDataManager>.GetInstance().GetItemsWithSequenceSort();

        if (items != null)
        {
            mAllHeroList.Clear();

            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].Beloning != StoreItem.BelongingType.HERO)
                    continue;

                DynamicCharactorData weaponData = xGameUtility.TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(items[i].ItemID);
                if (weaponData == null)
                {
                    continue;
                }

                mAllHeroList.Add(items[i]);
            }
        }
    }

    void _SortHeroList(List<StoreItem> list)
    {
        if (list == null)
            return;

        // Owned heroes come first, and ties are broken by ItemID. For example, owned ID 5 comes
        // before unowned ID 2, and owned IDs 7 and 3 sort as 3 then 7.
        list.Sort((a, b) => {
            if (_CheckIsOwn(a))
            {
                if (!_CheckIsOwn(b))
                {
                    return -1;
                }
                else
                {
                    return a.ItemID.CompareTo(b.ItemID);
                }
            }
            else
            {
                if (_CheckIsOwn(b))
                {
                    return 1;
                }
                else
                {
                    return a.ItemID.CompareTo(b.ItemID);
                }
            }
        });
    }

    bool _CheckIsOwn(StoreItem item)
    {
        // Ownership is a linear search of CanUseHeroList by hero_id, repeated for every comparison
        // the sort makes.
        var result = xGameUtility.TSingleton<UserData>.GetInstance().CanUseHeroList.Find(find => { return find.hero_id == item.ItemID; });

        if(result != null)
        {
            return true;
        }

        return false;
    }

    void _CacheHeroItem(int heroId, HeroItem item)
    {
        if (mHeroItemDic.ContainsKey(heroId))
        {
            mHeroItemDic[heroId] = item;
        }
        else
        {
            mHeroItemDic.Add(heroId, item);
        }
    }

    /// <summary>
    /// Performs the same reload and rebuild as InitShow.
    /// </summary>
    void _OnNotifyUpdateHero(object sender, EventArgs param)
    {
        _GetAllHeroList();

        UpdateHeroList();
    }
}
