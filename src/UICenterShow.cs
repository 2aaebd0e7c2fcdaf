/*
 * Centers the children of a UITable by shifting the table's own transform. Awake records the
 * starting local position, the table padding, and whether columns are in use, then centers once
 * and disables itself. Setting IsRepositionNow to true re-enables the component so that LateUpdate
 * centers again once and then disables it.
 */
using UnityEngine;

/// <summary>
/// 物品显示框居中显示
/// </summary>
public class UICenterShow : MonoBehaviour
{
    public enum Direction
    {
        Horizontal,
        Vertical
    }
    protected bool mResposition;
    protected Direction direction;

    Transform mTrans;
    UITable mTable;
    Vector3 initLocalPosition;
    float offsetX;
    float offsetY;
    int columnsValue;
    int childCount;

    /// <summary>
    /// 当显示的时候，归中
    /// </summary>
    public bool IsRepositionNow
    {
        // Only true has an effect. The flag is never cleared afterwards, so any later enabling of
        // the component also re-centers.
        set
        {
            if (value)
            {
                mResposition = true;
                enabled = true;
            }
        }
    }

    public void Reposition()
    {
        // Starting from the recorded position each time stops repeated calls from adding up their
        // shifts.
        _ResetPosition();
        float size = 0;

        // The count was taken in Awake, so children added later are not measured; inactive
        // children are skipped.
        for (int i = 0; i < childCount; i++)
        {
            Transform child = mTrans.GetChild(i);

            if (child.gameObject.activeSelf)
            {
                UIWidget mWidget = child.GetComponent<UIWidget>();

                if (direction == Direction.Horizontal)
                {
                    size += (offsetX * 2 + mWidget.width);
                }
                else if (direction == Direction.Vertical)
                {
                    size += (offsetY * 2 + mWidget.height);
                }
            }
        }
        // Moves back by half the total. For example, three active 100-pixel-wide children with x
        // padding 5 give 3 × 110 = 330, so x drops by 165.
        if (direction == Direction.Horizontal)
        {
            mTrans.localPosition = new Vector3(mTrans.localPosition.x - (size * 0.5f), mTrans.localPosition.y, mTrans.localPosition.z);
        }
        else if (direction == Direction.Vertical)
        {
            mTrans.localPosition = new Vector3(mTrans.localPosition.x, mTrans.localPosition.y - (size * 0.5f), mTrans.localPosition.z);
        }
    }

    /// <summary>
    /// 重置位置
    /// </summary>
    private void _ResetPosition()
    {
        mTrans.localPosition = initLocalPosition;
    }

    private void Awake()
    {
        _Init();
        Reposition();
        enabled = false;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void _Init()
    {
        mTrans = transform;
        initLocalPosition = mTrans.localPosition;
        mTable = transform.GetComponent<UITable>();
        offsetX = mTable.padding.x;
        offsetY = mTable.padding.y;

        columnsValue = mTable.columns;
        // A positive column count centers along y; zero, and also any negative value through the
        // enum default, centers along x.
        if (columnsValue > 0)
        {
            direction = Direction.Vertical;
        }
        else if (columnsValue == 0)
        {
            direction = Direction.Horizontal;
        }
        childCount = mTrans.childCount;
    }

    private void LateUpdate()
    {
        if (mResposition)
        {
            Reposition();
        }
        enabled = false;
    }
}
