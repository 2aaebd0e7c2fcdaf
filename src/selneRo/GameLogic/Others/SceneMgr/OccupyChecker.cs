/*
 * Small data types for a scene grid. OccupyCell is a per-cell record with frame counters,
 * CFogMeshInfo stores a serialized list of integer vertices, and CPriorityInfo builds a 2D grid of
 * priorities, flattens it into a serialized list and reads it back by offsets from a centre cell.
 * CPriorityInfo needs CreateInfoMap, then SetPriority calls, then ToList, before GetPriority
 * works.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace selneRo.GameLogic.Others.SceneMgr
{
    public class OccupyCell
    {
		public byte cStatic;
		public ulong Frame;
		public ulong updateFrame ;
		public float a;
        public OccupyCell(ulong frame)
        {
            Frame = frame;
        }
    }

    [System.Serializable]
    public class CFogMeshVertex
    {
        public int iX;
        public int iY;
    }

    public class CFogMeshInfo : ScriptableObject
    {
        [SerializeField]
        public List<CFogMeshVertex> m_listclips = new List<CFogMeshVertex>();
    }

    public class CPriorityInfo : ScriptableObject
    {
        /// <summary>
        /// Not serialized, so after the asset is loaded only m_lstInfo and the saved sizes are
        /// available to GetPriority.
        /// </summary>
        private float[,] m_mapInfo;
        [SerializeField]
        private int m_iWidith;
        [SerializeField]
        private int m_iHeight;
        [SerializeField]
        private int m_iCX;
        [SerializeField]
        private int m_iCY;
        [SerializeField]
        private List<float> m_lstInfo;
        /// <summary>
        /// Width and height are not stored here; ToList reads them from the array.
        /// </summary>
        public void CreateInfoMap(int iW, int iH, int iCX, int iCY)
        {
            m_mapInfo = new float[iW, iH];
            m_iCX = iCX;
            m_iCY = iCY;
        }

        /// <summary>
        /// Keeps the highest value written to a cell; indices at or past the grid size are ignored.
        /// </summary>
        public void SetPriority(int iW, int iH, float f)
        {
            if (iW >= m_mapInfo.GetLength(0))
            {
                return;
            }
            if (iH >= m_mapInfo.GetLength(1))
            {
                return;
            }
            if (f > m_mapInfo[iW, iH])
            {
                m_mapInfo[iW, iH] = f;
            }
        }

        /// <summary>
        /// Flattens row by row, so cell (i, j) lands at index j * width + i.
        /// </summary>
        public void ToList()
        {
            m_iWidith = m_mapInfo.GetLength(0);
            m_iHeight = m_mapInfo.GetLength(1);
            m_lstInfo = new List<float>();
            for (int j = 0; j < m_iHeight; j++)
            {
                for (int i = 0; i < m_iWidith; i++)
                {
                    m_lstInfo.Add(m_mapInfo[i, j]);
                }
            }
        }

        /// <summary>
        /// Offsets are relative to the centre cell. With centre (5, 5) and width 11,
        /// GetPriority(-1, 2) reads cell (4, 7) at index 7 * 11 + 4 = 81; cells outside the grid
        /// give 0.
        /// </summary>
        public float GetPriority(int idx, int idy)
        {
            int idxn = m_iCX + idx;
            int idyn = m_iCY + idy;
            if(idxn < 0 || idxn >= m_iWidith)
            {
                return 0f;
            }
            if(idyn < 0 || idyn >= m_iHeight)
            {
                return 0f;
            }
            int idm = idyn * m_iWidith + idxn;
            if(idm >= m_lstInfo.Count)
            {
                return 0f;
            }
            return m_lstInfo[idm];
        }
    }
}
