/*
 * Fills a scrollable NGUI list under one root transform from data, reusing item components across
 * refreshes. Every refresh marks all pooled items Unused, then for each data entry claims a
 * matching Unused item or instantiates a prefab through DragPanelItemCreator, renames it by index,
 * feeds it the data, hides whatever stayed Unused, and lets the root's UIGrid or UITable
 * reposition the children. The Wait variants destroy all children first and rebuild a frame later
 * without pool lookups, so they must run as coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragPanelManager 
{
    #region memeber

    private Transform _itemRoot = null;
    /// <summary>
    /// All known items, shown or hidden; seeded from existing children in the constructor and grown
    /// whenever an item is instantiated.
    /// </summary>
    private List<DragPanelItem> _itemCachePool = new List<DragPanelItem>();
    private List<DragPanelItem> _curShowItems = new List<DragPanelItem>();
    private UIGrid _itemGrid = null;
    private UITable _itemTable = null;
    private UIScrollView mScrollView = null;
    /// <summary>
    /// Reused by the generic overload so no new list is allocated per refresh; its contents are
    /// overwritten on each call.
    /// </summary>
    private List<DragPanelItemParam> _paramListBuffer = new List<DragPanelItemParam>();


    #endregion

    #region init

    /// <summary>
    /// 受该物体上UIGrid或是UITable控制
    /// </summary>
    /// <param name="itemRoot"></param>
    public DragPanelManager(Transform itemRoot)
    {
        // With a null root every field keeps its default, so item creation returns null and
        // RemoveItems does nothing.
        if (itemRoot == null)
        {
            Debug.LogError("DragPanelManager : error");
            return;
        }
        _itemRoot = itemRoot;
        // UIGrid takes precedence; UITable is looked up only when the root has no grid.
        _itemGrid = itemRoot.GetComponent<UIGrid>();
        if (null == _itemGrid)
        {
            _itemTable = itemRoot.GetComponent<UITable>();
        }
        mScrollView = UIHelper.FindInParents<UIScrollView>(_itemRoot);
        if (null == mScrollView)
        {
            Debug.LogError("DragPanelManager : Can not find scroll view. ");
        }

        // Children already placed under the root become pool entries, keeping whatever UseState
        // they hold until the first refresh marks them Unused.
        foreach (Transform child in itemRoot)
        {
            DragPanelItem item = child.GetComponent<DragPanelItem>();
            if (item == null)
            {
                continue;
            }
            _itemCachePool.Add(item);
        }
    }
    #endregion

    #region public

    /// <summary>
    /// 提供滚动容器的滚动条
    /// </summary>
    public UIScrollView ScrollView
    {
        get { return mScrollView; }
    }

    public IList<DragPanelItem> CurShowItems
    {
        // A read-only wrapper over the live list, so it reflects later refreshes.
        get { return _curShowItems.AsReadOnly(); }
    }

    /// <summary>
    /// 有量集合
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="itemType">控件类型固定</param>
    /// <param name="dataList"></param>
    public void UpdateItems<T>(string itemType, IList<T> dataList)
    {
        this._UpdateItems<T>(itemType, dataList);
    }

    /// <summary>
    /// 多物体集合
    /// </summary>
    /// <param name="itemParamList"></param>
    public void UpdateItems(List<DragPanelItemParam> itemParamList)
    {
        _UpdateItems(itemParamList);
    }

    private void _UpdateItems<T>(string itemType, IList<T> dataList, bool useRecycleItem = true)
    {
        if (dataList == null)
            return;

        _paramListBuffer.Clear();
        for (int i = 0; i < dataList.Count; ++i)
        {
            _paramListBuffer.Add(new DragPanelItemParam { type = itemType, data = dataList[i] });
        }
        _UpdateItems(_paramListBuffer, useRecycleItem);
    }

    private void _UpdateItems(List<DragPanelItemParam> itemParamList, bool useRecycleItem = true)
    {
        if (itemParamList == null)
            return;

        // Resetting all states first lets GetItemFromCachePool claim any pooled item of the right
        // type; anything not claimed below ends the refresh hidden.
        ClearItemsUseState();
        _curShowItems.Clear();

        for (int i = 0; i < itemParamList.Count; i++)
        {
            DragPanelItem item = null;
            if (useRecycleItem)
            {
                item = GetItemFromCachePool(itemParamList[i].type);
            } else
            {
                // Non-recycled items are still added to the pool so later pooled refreshes can
                // reuse them.
                item = GetItemByCreate(itemParamList[i].type);
                if (item != null)
                {
                    _itemCachePool.Add(item);
                }
            }
            // Keys without a prefab, or prefabs lacking a DragPanelItem, are skipped, so the shown
            // list can be shorter than the data.
            if (item == null)
            {
                continue;
            }
            item.gameObject.SetActive(true);
            // Zero-padded index names, e.g. 12 becomes 000012, make the grid's name sort follow
            // data order.
            item.name = i.ToString("D6");
            item.UpdateItemInfo(itemParamList[i].data);

            _curShowItems.Add(item);
        }
        for (int i = 0; i < _itemCachePool.Count; i++)
        {
            if (_itemCachePool[i].UseState == ItemUseState.Unused)
            {
                _itemCachePool[i].gameObject.SetActive(false);
            }
        }

        if (_itemGrid != null)
        {
            _itemGrid.sorted = true;
            _itemGrid.Reposition();
        } else if (_itemTable != null)
        {
            _itemTable.Reposition();
        }
    }

    /// <summary>
    /// 移除旧物体，然后下帧重新创建物体
    /// </summary>
    /// <param name="itemType"></param>
    /// <param name="dataList"></param>
    /// <returns></returns>
    public IEnumerator WaitAndUpdateItems<T>(string itemType, IList<T> dataList)
    {
        RemoveItems();
        // Destroyed children are removed only later in the frame, so waiting keeps them from being
        // repositioned together with the new ones.
        yield return new WaitForEndOfFrame();
        // Passing false creates every item anew, since RemoveItems emptied the pool.
        this._UpdateItems<T>(itemType, dataList, false);
    }

    /// <summary>
    /// 移除旧的物体 然后下帧重新按参数创建物体
    /// </summary>
    /// <param name="itemParamList"></param>
    /// <returns></returns>
    public IEnumerator WaitAndUpdateItems(List<DragPanelItemParam> itemParamList)
    {
        RemoveItems();
        yield return new WaitForEndOfFrame();
        _UpdateItems(itemParamList, false);
    }

    /// <summary>
    /// 重置panel到原初始位置，避免list content太多很乱
    /// </summary>
    public void ResetPanelPosition()
    {
        if (mScrollView != null)
        {
            mScrollView.ResetPosition();
        }
    }

    public void RepositionItems()
    {
        if (_itemGrid != null)
        {
            _itemGrid.sorted = true;
            _itemGrid.Reposition();
        } else if (_itemTable != null)
        {
            _itemTable.Reposition();
        }
    }

    public void RemoveItems()
    {
        if (null == _itemRoot)
        {
            return;
        }
        foreach (Transform child in _itemRoot)
        {
            GameObject.Destroy(child.gameObject);
        }
        _curShowItems.Clear();
        // Clearing the pool drops references to the destroyed items so no later lookup returns
        // them.
        _itemCachePool.Clear();
    }

    public void FreshUI()
    {
        // Only active widgets are found, so hidden pooled items are not marked.
        UIWidget[] itemWidgets = _itemRoot.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in itemWidgets)
        {
            widget.MarkAsChanged();
        }
    }

    #endregion

    #region Private Method

    private void ClearItemsUseState()
    {
        for (int i = 0; i < _itemCachePool.Count; i++)
        {
            _itemCachePool[i].UseState = ItemUseState.Unused;
        }
    }

    /// <summary>
    /// 重用池中物体
    /// </summary>
    private DragPanelItem GetItemFromCachePool(string itemType)
    {
        // Returns the first Unused item whose GetItemType equals the key and marks it Used;
        // otherwise instantiates a new one, already marked Used, and pools it.
        DragPanelItem item = _itemCachePool.Find(
            delegate(DragPanelItem item1)
            {
                return item1.GetItemType() == itemType && item1.UseState == ItemUseState.Unused;
            });
        if (item != null)
        {
            item.UseState = ItemUseState.Used;
            return item;
        }

        DragPanelItem newItem = GetItemByCreate(itemType);
        if (newItem == null)
        {
            return null;
        }

        _itemCachePool.Add(newItem);
        return newItem;
    }

    /// <summary>
    /// 根据类型创建相应的item物体
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>
    private DragPanelItem GetItemByCreate(string itemType)
    {
        GameObject itemPrefab = DragPanelItemCreator.Instance.CreatePrefab(itemType);
        if (null == itemPrefab || null == _itemRoot)
        {
            return null;
        }
        GameObject item = NGUITools.AddChild(_itemRoot.gameObject, itemPrefab);
        DragPanelItem itemComponent = item.GetComponent<DragPanelItem>();

        // An instance whose prefab has no DragPanelItem still stays under the root, outside both
        // the pool and the shown list.
        if (itemComponent == null)
        {
            return null;
        }
        itemComponent.UseState = ItemUseState.Used;
        return itemComponent;
    }


    #endregion
}

/// <summary>
/// One list entry: the key selecting the prefab and the object passed to UpdateItemInfo.
/// </summary>
public class DragPanelItemParam
{
    public string type;
    public object data;
}
