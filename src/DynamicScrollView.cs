/*
 * Keeps alive only the rows near the visible part of an NGUI scroll view for a list of data items,
 * and recycles rows through a pool. Init supplies the row prefab and the scroll view. InitData
 * supplies the data and a callback that fills a row. After that, each DynamicLoad call adds up to
 * loadCount rows at an end whose edge row is visible, or returns up to loadCount rows to the pool
 * from an end whose edge rows have all gone out of view. Each row is positioned relative to its
 * neighbour, and itemList stays in data order from mFirstItem to mLastItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicScrollView<T>
{
    #region cont and variable

    /// <summary>
    /// When the pool already holds this many rows, a returned row is destroyed instead of kept,
    /// which bounds how many hidden rows stay in memory.
    /// </summary>
    public const int MAX_POOL_COUNT = 30;

    private List<T> itemDataList;

    /// <summary>
    /// Also sets the trim threshold: an end is trimmed only when itemList holds more than 2 +
    /// loadCount rows and the 2 + loadCount rows at that end are all invisible.
    /// </summary>
    public int loadCount = 1; // 一次生成多少条 默认为1

    /// <summary>
    /// Extra space between neighbouring rows, in local position units, added on top of their half
    /// sizes.
    /// </summary>
    public float gapDistance;

    #endregion
    public delegate void InitDelegateHandler(DynamicScrollItem item, T data);

    public delegate void InitLoadItemHandler();

    public event InitDelegateHandler OnInitItem;
    public event InitLoadItemHandler OnInitLoadItem;
    /// <summary>
    /// Index 0 is always mFirstItem and the last entry is mLastItem. This list stays null until the
    /// first DynamicLoad that finds data.
    /// </summary>
    public List<DynamicScrollItem> itemList { get; private set; }
    private Queue<DynamicScrollItem> itemPool = new Queue<DynamicScrollItem>();
    /// <summary>
    /// Every row gets this position in InitItem; only the first row keeps it, and later rows are
    /// moved next to a neighbour.
    /// </summary>
    private Vector3 itemStartPosition = Vector3.zero;
    private bool mInit = false; // 初始化时先读全

    #region public api

    /// <summary>
    /// Current rows go back to the pool, and the fill callback is replaced rather than added to.
    /// One load pass then builds the row for index 0 and any neighbours already in view. Init must
    /// have run first, or no row can be created.
    /// </summary>
    public void InitData(List<T> dataList, InitDelegateHandler onInitItemCallback)
    {
        ClearItemToPool();

        itemDataList = dataList;
        OnInitItem = onInitItemCallback;

        DynamicLoad();
        mInit = true;
    }

    /// <summary>
    /// Row count and positions are left alone; with bAutoUpdateItem false, rows already built keep
    /// showing their old values until they are reloaded.
    /// </summary>
    public void UpdateDataList(List<T> dataList, bool bAutoUpdateItem)
    {
        itemDataList = dataList;
        // 更新显示在界面上数据 ， 其他的数据在加载的时候刷新
        if (bAutoUpdateItem)
            UpdateItemData();
    }

    // 更新显示在界面上的物体的信息   
    public void UpdateItemData()
    {
        if (itemDataList != null && itemList != null && itemList.Count > 0)
        {
            for (int i = 0, imax = itemList.Count; i < imax; i++)
            {
                DynamicScrollItem item = itemList[i];
                // Every row in itemList is refreshed, hidden buffered rows included; pooled rows
                // get new data when they are loaded again.
                int dataIndex = item.dataIndex;
                // A row whose dataIndex lies past the end of a shorter list is left as it is.
                if (dataIndex < itemDataList.Count)
                {
                    if (OnInitItem != null)
                    {
                        OnInitItem(item, itemDataList[dataIndex]);
                    }
                }
            }
        }
    }

    #endregion
    #region init and load
    // 第一步 Init
    public void Init(GameObject itemPrefab, UIScrollView sv)
    {
        mItemPrefab = itemPrefab;
        mScrollView = sv;
        InitComponent();
    }

    private string mItemPrefabPath;

    private UIScrollView mScrollView;

    private GameObject mItemRoot;

    private GameObject mItemPrefab;

    /// <summary>
    /// The scroll view's first child becomes the parent of created rows; if that child is missing,
    /// CreateDynamicItem later logs an error and returns null.
    /// </summary>
    private void InitComponent()
    {
        if (mScrollView != null && mScrollView.transform.childCount > 0)
        {
            // 加载出来的项目的父对象
            mItemRoot = mScrollView.transform.GetChild(0).gameObject;
        }

        if (mItemPrefab == null || mScrollView == null || mItemRoot == null)
        {
            UnityEngine.Debug.LogError("The Inspector is Null!");
            return;
        }
    }

    // 第二步 动态加载

    private DynamicScrollItem mFirstItem;
    private DynamicScrollItem mLastItem;
    /// <summary>
    /// Each call moves each end by at most loadCount rows, so filling or emptying a long view takes
    /// several calls.
    /// </summary>
    public void DynamicLoad()
    {
        // This branch runs on the first pass after InitData or ClearItemToPool and seeds the list
        // with a row for data index 0 at itemStartPosition.
        if (itemList == null || itemList.Count == 0)
        {
            if (itemDataList != null && itemDataList.Count > 0)
            {
                // init itemList
                itemList = new List<DynamicScrollItem>();
                // 默认加载以前滚动列表中的第一个数据
                DynamicScrollItem currentItem = GetItemFromPool();

                // init item
                InitItem(currentItem, 0, itemDataList[0]);
                mFirstItem = mLastItem = currentItem;

                itemList.Add(currentItem);
            }
        }

        // When no row is visible at all, nothing is added or trimmed, so the list stays as it is
        // until a row comes back into sight.
        if (CheckIfItemIsEmpty())
        {
            return;
        }



        // 第一种前加载 （动态加载）
        if (mFirstItem.widget.isVisible) // 显示数据无 物体可见可加载  
        {
            // Rows are prepended only while data remains before the first row; once the first row
            // reaches index 0, the front is complete.
            if (mFirstItem.dataIndex>0) // 数据无 加载完
            {
                int firstIndex = mFirstItem.dataIndex;
                // Adds loadCount rows when at least that many indexes remain before the first row,
                // and only the remaining ones otherwise. Example: loadCount 3 with a first
                // dataIndex of 2 takes the else branch and adds rows for indexes 1 and 0.
                if (mFirstItem.dataIndex >= loadCount)
                {
                    for (int i = 0; i < loadCount; i++)
                    {
                        DynamicScrollItem nextItem = GetItemFromPool();
                        // The index is read from mFirstItem, which each pass has just replaced, so
                        // the indexes fall by one per row.
                        int dataIndex = mFirstItem.dataIndex - 1;

                        // Add Position
                        AddToFront(mFirstItem, nextItem, dataIndex, itemDataList[dataIndex]);

                        mFirstItem = nextItem;
                        itemList.Insert(0, nextItem);
                    }
                }
                else // 不能每次都这样加载 数据不足需补足加载
                {
                    for (int i = 0; i < firstIndex; i++)
                    {
                        DynamicScrollItem nextItem = GetItemFromPool();
                        int dataIndex = mFirstItem.dataIndex - 1;
                        // Add
                        AddToFront(mFirstItem, nextItem, dataIndex, itemDataList[dataIndex]);

                        mFirstItem = nextItem;
                        itemList.Insert(0, nextItem);
                    }
                }
            }
        }
        else // 物体不可见可减去物体
        {
            // Trimming needs more than 2 + loadCount rows, so at least three rows remain after
            // loadCount removals and itemList[0] always exists. Example: loadCount 1 needs four
            // rows with the first three invisible.
            if (itemList.Count > 2 + loadCount)
            {
                // 1 判断此时数据不可见
                bool existItemVisible = false;
                for (int i = 0; i < 2 + loadCount; i++)
                {
                    if (itemList[i].widget.isVisible)
                    {
                        existItemVisible = true;
                        break;
                    }
                }
                if (!existItemVisible)
                {
                    // 2 进行减少到对象池
                    for (int i = 0; i < loadCount; i++)
                    {
                        // The row must be removed before mFirstItem is moved, because the new
                        // first row is read as itemList[0] after the removal.
                        itemList.Remove(mFirstItem);
                        // 套路 先从UIItemList中移外，在换mFirst
                        PutItemToPool(mFirstItem);
                        mFirstItem = itemList[0];
                    }
                }

            }
        }


        // 第二种后加载
        if (mLastItem.widget.isVisible)
        {
            // temp counts the data items after the last row. Example: with 10 items, a last
            // dataIndex of 8 and loadCount 3, temp is 1, so only index 9 is added.
            if (mLastItem.dataIndex < itemDataList.Count - 1)
            {
                int temp = itemDataList.Count - 1 - mLastItem.dataIndex;
                if (temp >= loadCount)
                {
                    for (int i = 0; i < loadCount; i++)
                    {
                        DynamicScrollItem nextItem = GetItemFromPool();
                        int dataIndex = mLastItem.dataIndex + 1;

                        // Add Position
                        AddToBack(mLastItem, nextItem, dataIndex, itemDataList[dataIndex]);

                        mLastItem = nextItem;
                        itemList.Add(mLastItem);
                    }
                }
                else
                {
                    for (int i = 0; i < temp; i++)
                    {
                        DynamicScrollItem nextItem = GetItemFromPool();
                        int dataIndex = mLastItem.dataIndex + 1;

                        // Add Position
                        AddToBack(mLastItem, nextItem, dataIndex, itemDataList[dataIndex]);

                        mLastItem = nextItem;
                        itemList.Add(mLastItem);
                    }
                }

            }
        }
        else
        {
            // Fires OnInitLoadItem the first time a pass sees the last row hidden while mInit is
            // set, then clears mInit until the next InitData.
            if (mInit && OnInitLoadItem != null)
            {
                OnInitLoadItem();
                mInit = false;
            }

            if (itemList.Count > 2 + loadCount)
            {
                // 1 判断此时数据不可见
                bool existItemVisible = false;
                for (int i = 0; i < 2 + loadCount; i++)
                {
                    if (itemList[itemList.Count - i - 1].widget.isVisible)
                    {
                        existItemVisible = true;
                        break;
                    }
                }
                if (!existItemVisible)
                {
                    // 2 进行减少到对象池
                    for (int i = 0; i < loadCount; i++)
                    {
                        itemList.Remove(mLastItem);
                        // 套路 先从UIItemList中移外，在换mLast
                        PutItemToPool(mLastItem);
                        mLastItem = itemList[itemList.Count - 1];
                    }
                }
            }
        }


    }

    #region helper 按照之前分析 需要 知道要加载的item 的位置 并且设置item 的位置和数据
    /// <summary>
    /// Places newItem just before priorItem, above it when vertical and to its left when
    /// horizontal, separated by both half sizes plus gapDistance. Example: heights 100 and 80 with
    /// a gap of 10 put the new row 50 + 10 + 40 = 100 units higher.
    /// </summary>
    private void AddToFront(DynamicScrollItem priorItem, DynamicScrollItem newItem, int newIndex, T newData)
    {
        // InitItem resets the position to itemStartPosition, so the placement below has to come
        // after it.
        InitItem(newItem, newIndex, newData);

        if (mScrollView != null && mScrollView.movement == UIScrollView.Movement.Vertical)
        {
            float priorHalfHeight = priorItem.height * 0.5f;

            float newHalfHeight = newItem.height * 0.5f;

            float addOffset = priorHalfHeight + gapDistance + newHalfHeight;
            newItem.transform.localPosition = priorItem.transform.localPosition + new Vector3(0f, addOffset, 0f);

        }
        else if (mScrollView != null && mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            float priorHalfWidth = priorItem.width * 0.5f;
            float newHalfWidth = newItem.width * 0.5f;

            float addOffset = priorHalfWidth + gapDistance + newHalfWidth;
            newItem.transform.localPosition = priorItem.transform.localPosition - new Vector3(addOffset, 0f, 0f);
        }
    }

    /// <summary>
    /// Places newItem just after backItem, below it when vertical and to its right when horizontal.
    /// Vertically, a negative extraHeight on backItem widens the gap by its absolute value, and a
    /// positive one is ignored. Example: height 100, extraHeight -20, gap 10 and a new height of 80
    /// move the new row down by 50 + 20 + 10 + 40 = 120.
    /// </summary>
    private void AddToBack(DynamicScrollItem backItem, DynamicScrollItem newItem, int newIndex, T newData)
    {
        InitItem(newItem, newIndex, newData);

        if (mScrollView != null && mScrollView.movement == UIScrollView.Movement.Vertical)
        {
            float extraHeight = (backItem.extraHeight < 0) ? Mathf.Abs(backItem.extraHeight) : 0;

            float backHalfHeight = backItem.height * 0.5f + extraHeight;
            float newHalfHeight = newItem.height * 0.5f;

            float addOffset = backHalfHeight + gapDistance + newHalfHeight;
            newItem.transform.localPosition = backItem.transform.localPosition - new Vector3(0f, addOffset, 0f);
        }
        else if (mScrollView != null && mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            float backHalfWidth = backItem.width * 0.5f;
            float newHalfWidth = newItem.width * 0.5f;

            float addOffset = backHalfWidth + gapDistance + newHalfWidth;
            newItem.transform.localPosition = backItem.transform.localPosition + new Vector3(addOffset, 0f, 0f);
        }
    }

    #endregion




    #endregion
    #region pool
    // 获取对象池
    private DynamicScrollItem GetItemFromPool()
    {
        // Reuses a pooled row when one exists and otherwise instantiates one; either way the row
        // is activated before it is returned. When no row can be created, it logs an error and
        // returns null.
        DynamicScrollItem retItem = null;

        if (itemPool.Count <= 0)
        {
            retItem = CreateDynamicItem();
        }
        else
        {
            retItem = itemPool.Dequeue();
        }

        if (retItem != null)
        {
            retItem.gameObject.SetActive(true);
        }
        else
        {
            UnityEngine.Debug.LogError("Get Item From Pool is Null");
        }

        return retItem;
    }

    // 进入对象池
    public void PutItemToPool(DynamicScrollItem item)
    {
        // A row that fits in the pool is hidden and marked with dataIndex -1; past MAX_POOL_COUNT
        // the row is destroyed immediately instead.
        if (itemPool.Count >= MAX_POOL_COUNT)
        {
            UnityEngine.Object.DestroyImmediate(item.gameObject);
            return;
        }

        if (item != null)
        {
            item.dataIndex = -1;
            item.gameObject.SetActive(false);
            itemPool.Enqueue(item);
        }
    }
    #endregion
    #region 创建和初始化

    /// <summary>
    /// Returns true when itemList is null or empty, or when no row in it has a visible widget;
    /// DynamicLoad then skips all loading and trimming.
    /// </summary>
    private bool CheckIfItemIsEmpty()
    {
        if (itemList != null)
        {
            DynamicScrollItem i;
            for (var ienum = itemList.GetEnumerator(); ienum.MoveNext(); )
            {
                i = ienum.Current;
                if (i != null && i.widget.isVisible)
                {
                    return false;
                }
            }
        }
        return true;
    }

    // 创建一个新的item
    private DynamicScrollItem CreateDynamicItem()
    {
        // NGUITools.AddChild instantiates the prefab under mItemRoot; the returned component is
        // null if the prefab has no DynamicScrollItem.
        if (mItemRoot == null || mItemPrefab == null)
        {
            UnityEngine.Debug.LogError("The Root or Prefab is null!");
            return null;
        }

        GameObject dynamicItemGo = NGUITools.AddChild(mItemRoot, mItemPrefab);
        dynamicItemGo.SetActive(true);

        DynamicScrollItem dynamicItem = dynamicItemGo.GetComponent<DynamicScrollItem>();

        return dynamicItem;
    }

    // 初始化加载出来的item 和 数据
    private void InitItem(DynamicScrollItem item, int dataIndex, T data)
    {
        // dataIndex is set before OnInitItem runs, so the callback can read the row's index.
        if (item == null)
        {
            UnityEngine.Debug.LogError("The Init Item is Null");
            return;
        }

        item.dataIndex = dataIndex;

        // Set Item Value  注意这个一定要外部控制
        if (OnInitItem != null)
        {
            OnInitItem(item, data);
        }

        // 位置 调整 相对mItemRoot
        item.transform.localPosition = itemStartPosition;
    }



    // 将所有的item加入到对象池中去
    public void ClearItemToPool()
    {
        // After every row is pooled and itemList is emptied, the next DynamicLoad starts again
        // from index 0; until then mFirstItem and mLastItem still point at pooled rows.
        if (itemList != null && itemList.Count > 0)
        {
            for (int i = 0, imax = itemList.Count; i < imax; i++)
            {
                PutItemToPool(itemList[i]);
            }
            itemList.Clear();
        }
    }

    #endregion

}
