/*
 * A drop-down menu built on NGUI. Awake copies its references and any initial contents from an
 * XDataPopupMenuPanel on the same object, then caches the row table, the height tweens and the
 * starting heights of frame and bg, and hooks the switch button. ModifyContents replaces the
 * entries, rebuilds the rows under Root and sets how far the height tweens grow, so it should run
 * before the menu is opened. The switch button toggles IsOpen and plays the alpha and height
 * tweens forward or in reverse. A row click sets Value, which raises OnChanged, moves the
 * highlight and closes the list; disabling the object collapses an open menu.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class PopupMenuPanel : MonoBehaviour
{
    private UIWidget frame;
    private UIWidget bg;
    private UILabel selectedValue;
    private GameObject prefab;
    private Transform Root;
    private GameObject SwitchButton;
    private TweenAlpha popupItemsAlpha;

    /// <summary>
    /// Entries in display order; row i under Root shows contents[i], and Index refers into this
    /// list.
    /// </summary>
    public List<string> contents = new List<string>();

    public int Index { get; private set; }
    public bool IsOpen { get; private set; }
    public int LengthLimit { get; private set; }
    public UnityAction OnClickSwitch;
    public UnityAction OnChanged;

    /// <summary>
    /// The current choice is whatever the selected label shows, not a separate field, so it reads
    /// empty when no label is assigned.
    /// </summary>
    public string Value
    {
        get
        {
            if (selectedValue != null)
            {
                return selectedValue.text;
            }
            return string.Empty;
        }
        set
        {
            // Nothing happens when the text is unchanged, so OnChanged fires only on a real
            // change; Index becomes -1 for a value not in contents, and the row highlight does not
            // move.
            if (selectedValue != null && selectedValue.text != value)
            {
                selectedValue.text = value;
                Index = contents.IndexOf(value);
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
        }
    }

    private void Awake()
    {
        XDataPopupMenuPanel dataMono = GetComponent<XDataPopupMenuPanel>();
        if (dataMono != null)
        {
            enabled = dataMono.enabled;
            Root = dataMono.Root;
            frame = dataMono.frame;
            bg = dataMono.bg;
            selectedValue = dataMono.selectedValue;
            prefab = dataMono.prefab;
            SwitchButton = dataMono.SwitchButton;
            popupItemsAlpha = dataMono.popupItemsAlpha;
            // Appends to the list created by the field initializer, after anything already in it.
            contents.AddRange(dataMono.contents);
            LengthLimit = dataMono.LengthLimit;
        }
        _Init();
    }

    private void OnDisable()
    {
        _Reset();
    }

    private void _Init()
    {
        _InitComponent();
    }

    /// <summary>
    /// 初始化组件
    /// </summary>
    private void _InitComponent()
    {
        if (Root != null)
        {
            mTable = Root.GetComponent<UITable>();
        }
        if (frame != null)
        {
            // The starting height is the unit for later tween targets: the target is this height
            // times the row count plus one.
            iFrameInitHeight = frame.height;
            mFrameHeight = frame.GetComponent<TweenHeight>();
        }
        if (bg != null)
        {
            iBgInitHeight = bg.height;
            mBgHeight = bg.GetComponent<TweenHeight>();
        }
        if (SwitchButton != null)
        {
            // Assigning rather than adding the handler replaces any earlier onClick on the switch
            // button.
            UIEventListener.Get(SwitchButton).onClick = _OnClickSwitch;
        }
    }

    /// <summary>
    /// 初始化列表
    /// </summary>
    private void _InitList()
    {
        if (contents != null)
        {
            int contentNum = contents.Count;
            if (prefab != null && Root != null)
            {
                int childCountInList = Root.childCount;
                // Existing children are reused in order and new ones are cloned from prefab only
                // past the end, so rebuilding never destroys rows; every row gets the same click
                // handler and its highlight hidden.
                for (int i = 0; i < contentNum; i++)
                {
                    if (i >= childCountInList)
                    {
                        GameObject item = NGUITools.AddChild(Root.gameObject, prefab);
                        // The "D2" format zero-pads to two digits: row 3 is named "03", while row
                        // 120 stays "120".
                        item.name = i.ToString("D2");
                        item.transform.Find("Label").GetComponent<UILabel>().text = contents[i];
                        UIEventListener.Get(item).onClick = _OnClickItem;
                    }
                    else
                    {
                        Root.GetChild(i).name = i.ToString("D2");
                        Root.GetChild(i).Find("Label").GetComponent<UILabel>().text = contents[i];
                        UIEventListener.Get(Root.GetChild(i).gameObject).onClick = _OnClickItem;
                    }
                    Root.GetChild(i).Find("IsSelectedBg").gameObject.SetActive(false);
                }

                if (contentNum < Root.childCount)
                {
                    // Extra rows from a longer earlier list are only deactivated, so a later
                    // longer list can reuse them.
                    for (int j = contentNum; j < Root.childCount; j++)
                    {
                        Root.GetChild(j).gameObject.SetActive(false);
                    }
                }
                // The first row is marked selected after every rebuild, when any row exists.
                if (Root.childCount > 0)
                {
                    selectedBg = Root.GetChild(0).Find("IsSelectedBg").gameObject;
                    selectedBg.SetActive(true);
                }
                mTable.repositionNow = true;
            }
        }
    }
    /// <summary>
    /// Highlight object of the row now shown as selected, kept so the next click can switch it off.
    /// </summary>
    private GameObject selectedBg;
    private UITable mTable;
    private TweenHeight mFrameHeight;
    private int iFrameInitHeight;
    private TweenHeight mBgHeight;
    private int iBgInitHeight;
    private void _OnClickItem(GameObject go)
    {
        GameObject _selectedBg = go.transform.Find("IsSelectedBg").gameObject;
        UILabel _label = go.transform.Find("Label").GetComponent<UILabel>();
        // The label text is copied into Value only when it differs, so clicking the current choice
        // again raises no OnChanged.
        if (_label != null && selectedValue && Value != _label.text)
        {
            Value = _label.text;
        }
        if (selectedBg)
        {
            selectedBg.SetActive(false);
        }
        if (_selectedBg != null)
        {
            _selectedBg.SetActive(true);
            selectedBg = _selectedBg;
        }
        // Closing here deactivates the rows at once and does not invoke OnClickSwitch.
        _CloseList();
    }

    private void _OnClickSwitch(GameObject go)
    {
        // Each toggle flips the state; the three tweens then play forward when opening and in
        // reverse when closing.
        IsOpen = !IsOpen;
        _SetRootEffect(IsOpen);
        _SetFrameScale(IsOpen);
        _SetBgScale(IsOpen);
        // Rows are activated only on opening; on closing through the switch they stay active while
        // the alpha tween fades them out.
        if (IsOpen)
        {
            _SetMenuItemState(IsOpen);
            mTable.repositionNow = true;
        }
        if (OnClickSwitch != null)
        {
            // Raised after every toggle, in both directions.
            OnClickSwitch();
        }
    }

    /// <summary>
    /// 关闭列表
    /// </summary>
    private void _CloseList()
    {
        if (Root != null)
        {
            // Only runs when Root is set, unlike the switch path, and always ends in the closed
            // state.
            IsOpen = false;

            _SetRootEffect(IsOpen);
            _SetFrameScale(IsOpen);
            _SetBgScale(IsOpen);
            _SetMenuItemState(IsOpen);
        }
    }

    private void _SetMenuItemState(bool bOpen)
    {
        if (Root != null)
        {
            // Walks only as many children as there are entries, leaving surplus rows from an
            // earlier, longer list as they are.
            int count = contents.Count;
            for (int i = 0; i < count; i++)
            {
                GameObject item = Root.GetChild(i).gameObject;
                item.SetActive(bOpen);
            }
        }
    }

    /// <summary>
    /// 更改内容
    /// </summary>
    /// <param name="contentsArray"></param>
    public void ModifyContents(string[] contentsArray)
    {
        // A null array is ignored and the current entries stay.
        if (contentsArray == null)
        {
            return;
        }
        contents.Clear();
        int count = contentsArray.Length;
        for (int i = 0; i < count; i++)
        {
            contents.Add(contentsArray[i]);
        }

        _InitList();

        // A positive LengthLimit caps how many rows the frame and bg grow to show. For example, a
        // start height of 40 with 7 entries and a limit of 5 gives 40 × 6 = 240; with no limit it
        // gives 40 × 8 = 320.
        if (LengthLimit > 0)
        {
            if (count <= LengthLimit)
            {
                _SetFrameTweenHeight(count);
                _SetBgTweenHeight(count);
            }
            else
            {
                _SetFrameTweenHeight(LengthLimit);
                _SetBgTweenHeight(LengthLimit);
            }
        }
        else
        {
            _SetFrameTweenHeight(count);
            _SetBgTweenHeight(count);
        }
    }

    /// <summary>
    /// Snaps all tweens back to their start and hides the rows whether or not the menu is open,
    /// unlike the disable-time reset.
    /// </summary>
    public void ResetToBegin()
    {
        if (popupItemsAlpha != null)
        {
            popupItemsAlpha.ResetToBeginning();
        }
        if (mFrameHeight != null)
        {
            mFrameHeight.ResetToBeginning();
        }
        if (mBgHeight != null)
        {
            mBgHeight.ResetToBeginning();
        }
        _SetMenuItemState(false);
        IsOpen = false;
    }

    /// <summary>
    /// 设置frame的方向
    /// </summary>
    private void _SetFrameDirection()
    {
        if (mTable != null)
        {
            // Pivoting frame and bg at the edge the table grows away from keeps that edge fixed
            // while the height tween stretches them in the table's direction.
            if (mTable.direction == UITable.Direction.Down)
            {
                if (frame != null)
                {
                    frame.pivot = UIWidget.Pivot.Top;
                }
                if (bg != null)
                {
                    bg.pivot = UIWidget.Pivot.Top;
                }
            }
            else if (mTable.direction == UITable.Direction.Up)
            {
                if (frame != null)
                {
                    frame.pivot = UIWidget.Pivot.Bottom;
                }
                if (bg != null)
                {
                    bg.pivot = UIWidget.Pivot.Bottom;
                }
            }
        }
    }

    /// <summary>
    /// 执行ROOT节点上的tween
    /// </summary>
    /// <param name="bOpen"></param>
    private void _SetRootEffect(bool bOpen)
    {
        if (Root != null)
        {
            if (popupItemsAlpha == null)
            {
                // When no alpha tween was assigned, one is added to Root's parent on first use and
                // reused afterwards.
                popupItemsAlpha = Root.parent.gameObject.AddComponent<TweenAlpha>();
            }
            popupItemsAlpha.Play(bOpen);
        }
    }

    private void _SetFrameScale(bool bOpen)
    {
        if (frame != null)
        {
            if (mFrameHeight == null)
            {
                // A TweenHeight added here starts with default values, because the target height
                // is written only into a tween that existed when ModifyContents ran.
                mFrameHeight = frame.cachedGameObject.AddComponent<TweenHeight>();
            }
            mFrameHeight.Play(bOpen);
        }
    }

    /// <summary>
    /// 设置frame的扩展高度
    /// </summary>
    /// <param name="itemCount"></param>
    private void _SetFrameTweenHeight(int itemCount)
    {
        // Target = starting height × (rows + 1); with a 30-pixel start and 4 rows that is 150.
        int addHeight = iFrameInitHeight * (itemCount + 1);
        if (mFrameHeight != null)
        {
            mFrameHeight.to = addHeight;
        }
    }

    private void _SetBgScale(bool bOpen)
    {
        if (bg != null)
        {
            if (mBgHeight == null)
            {
                mBgHeight = bg.cachedGameObject.AddComponent<TweenHeight>();
            }
            mBgHeight.Play(bOpen);
        }
    }

    /// <summary>
    /// 设置背景扩展
    /// </summary>
    /// <param name="itemCount"></param>
    private void _SetBgTweenHeight(int itemCount)
    {
        // Same formula as the frame, based on the background's own starting height.
        int addHeight = iBgInitHeight * (itemCount + 1);
        if (mBgHeight != null)
        {
            mBgHeight.to = addHeight;
        }
    }

    private void _Reset()
    {
        // Only an open menu is reset, so disabling a closed menu leaves its tweens untouched.
        if (IsOpen == true)
        {
            if (popupItemsAlpha != null)
            {
                popupItemsAlpha.ResetToBeginning();
            }
            if (mFrameHeight != null)
            {
                mFrameHeight.ResetToBeginning();
            }
            if (mBgHeight != null)
            {
                mBgHeight.ResetToBeginning();
            }
            _SetMenuItemState(false);
            IsOpen = false;
        }
    }
}
