// Stand-in for NGUI's UITable: lays its active children out in rows and columns sized by their widgets' bounds.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public enum Direction
    {
        Down,
        Up,
    }

    /// <summary>Children per row; 0 puts them all in one row.</summary>
    public int columns = 0;
    public Direction direction = Direction.Down;
    /// <summary>Space kept around each child.</summary>
    public Vector2 padding = Vector2.zero;
    /// <summary>Set to lay the children out again at the end of the frame.</summary>
    public bool repositionNow = false;

    /// <summary>Children are placed in the order of their names.</summary>
    [SerializeField] bool sorted = false;

    void Start()
    {
        Reposition();
    }

    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>The active children, in the order they are laid out.</summary>
    public List<Transform> GetChildList()
    {
        return NGUITools.ActiveChildren(transform, sorted);
    }

    /// <summary>
    /// Places each child so its widgets' bounds start at its cell's corner: columns as wide as
    /// their widest child, rows as tall as their tallest, padding around each child, rows going
    /// down (or up) from this object.
    /// </summary>
    public void Reposition()
    {
        List<Transform> list = GetChildList();
        int cols = columns > 0 ? columns : Mathf.Max(list.Count, 1);
        Bounds[] bounds = new Bounds[list.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[(list.Count + cols - 1) / cols];
        for (int i = 0; i < list.Count; ++i)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
            Vector3 scale = list[i].localScale;
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x * scale.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y * scale.y);
        }
        float y = 0f;
        for (int row = 0; row < rowHeight.Length; ++row)
        {
            float x = 0f;
            for (int col = 0; col < cols && row * cols + col < list.Count; ++col)
            {
                int i = row * cols + col;
                Vector3 scale = list[i].localScale;
                Vector3 pos = list[i].localPosition;
                pos.x = x + padding.x - bounds[i].min.x * scale.x;
                if (direction == Direction.Down)
                {
                    pos.y = -y - padding.y - bounds[i].max.y * scale.y;
                }
                else
                {
                    pos.y = y + padding.y - bounds[i].min.y * scale.y;
                }
                list[i].localPosition = pos;
                x += colWidth[col] + padding.x * 2f;
            }
            y += rowHeight[row] + padding.y * 2f;
        }
    }
}
