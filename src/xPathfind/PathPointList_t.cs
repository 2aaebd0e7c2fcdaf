/*
 * Holds a path's points in a list that callers fill, edit by index and empty, and converts to a
 * plain Vector3 array when one is needed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace xPathfind
{
    /// <summary>
    /// The points of a path in walking order, from the first to reach to the last.
    /// </summary>
    public class PathPointList_t
    {
        private readonly List<Vector3> m_listPoints = new List<Vector3>();

        public int Count
        {
            get { return m_listPoints.Count; }
        }

        public Vector3 this[int index]
        {
            get { return m_listPoints[index]; }
            set { m_listPoints[index] = value; }
        }

        public void Add(Vector3 point)
        {
            m_listPoints.Add(point);
        }

        public void RemoveAt(int index)
        {
            m_listPoints.RemoveAt(index);
        }

        public void Clear()
        {
            m_listPoints.Clear();
        }

        public static implicit operator Vector3[](PathPointList_t path)
        {
            // ToArray copies, so edits to the returned array leave the path unchanged; a null path
            // gives an empty array, not null.
            return path != null ? path.m_listPoints.ToArray() : new Vector3[0];
        }
    }
}
