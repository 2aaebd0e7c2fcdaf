// Stand-in for NGUI's UIGrid: lays its active children out in a row of cells of a fixed width.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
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
            Vector3 pos = list[i].localPosition;
            list[i].localPosition = new Vector3(cellWidth * i, 0f, pos.z);
        }
    }
}
