// Stand-in for NGUI's UIGrid: lays its active children out in cells of a fixed size, row by row or column by column.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    [SerializeField] Arrangement arrangement = Arrangement.Horizontal;
    /// <summary>Cells per row (horizontal) or column (vertical); 0 for one line.</summary>
    [SerializeField] int maxPerLine = 0;
    [SerializeField] float cellHeight = 200f;

    public float cellWidth = 200f;
    /// <summary>Children are placed in the order of their names.</summary>
    public bool sorted = false;

    void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        List<Transform> list = NGUITools.ActiveChildren(transform, sorted);
        for (int i = 0; i < list.Count; ++i)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int cell = maxPerLine > 0 ? i % maxPerLine : i;
            Vector3 pos = list[i].localPosition;
            if (arrangement == Arrangement.Horizontal)
            {
                list[i].localPosition = new Vector3(cellWidth * cell, -cellHeight * line, pos.z);
            }
            else
            {
                list[i].localPosition = new Vector3(cellWidth * line, -cellHeight * cell, pos.z);
            }
        }
    }
}
