/*
 * Links objects and grid cells both ways: each object records the one cell holding it, each cell
 * keeps the set of its objects, and AddObj and RemoveObj keep the two sides matched. SceneNode
 * also carries the cached priority and the shared thresholds SceneMgr uses to scale priorities
 * outside the view.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.GameLogic.Others.SceneMgr
{
    public class ObjInSceneNode
    {
        public SceneNode m_SceneNode;

        public void Remove()
        {
            if (null == m_SceneNode)
                return;
            m_SceneNode.RemoveObj(this);
        }

		public virtual DynamicCharactor GetDynamicCharactor()
		{
			return null;
		}
    }

    public class SceneNode
    {
        /// <summary>
        /// Off-range priorities are scaled by Thred / Max, about 0.95, so they stay below 1.
        /// </summary>
        public static int m_iPriorityMax = 105;
        public static int m_iPriorityThred = 100;
        public static float m_fRMax = 0.5f;

        public float m_fPriority;
        public ulong m_ulDirtyFlag;
        public int m_iX;
        public int m_iY;
        public Vector2 m_vC;

        /// <summary>
        /// The maximum is clamped to at least the threshold. m_fRMax starts at 0.5 and becomes
        /// Thred / Max only here; for example, iV 200 gives 0.5.
        /// </summary>
        public static void SetPriorityMax(int iV)
        {
            m_iPriorityMax = Mathf.Max(iV, m_iPriorityThred);
            m_fRMax = (float)m_iPriorityThred / (float)m_iPriorityMax;
        }
        /// <summary>
        /// Used as a set; the stored value is always true.
        /// </summary>
        public Dictionary<ObjInSceneNode, bool> m_mapObjs = new Dictionary<ObjInSceneNode, bool>();

        public void RemoveObj(ObjInSceneNode obj)
        {
            m_mapObjs.Remove(obj);
            obj.m_SceneNode = null;
        }
        /// <summary>
        /// Does nothing if the object is already here; otherwise it first detaches the object from
        /// its previous cell.
        /// </summary>
        public void AddObj(ObjInSceneNode obj)
        {
            if (obj.m_SceneNode == this)
                return;
            obj.Remove();
            if (m_mapObjs.ContainsKey(obj))
            {
                DevDebug.LogError("SceneNode AddObj Repeat Add");
                return;
            }
            m_mapObjs.Add(obj, true);
            obj.m_SceneNode = this;
        }
    }
}
