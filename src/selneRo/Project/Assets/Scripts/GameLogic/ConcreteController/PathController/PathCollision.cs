/*
 * Keeps the pathfinding grid aware of the object this component sits on. Whenever the object has
 * moved, the cells it marked before are restored and grid points around its new position are
 * marked as dynamically occupied. When SetTimer is set, movement is polled every 0.2 s by a
 * coroutine; otherwise it is polled every frame in Update. Disabling or destroying the object
 * removes its marks. The component also relays trigger entries to listeners added through
 * AddEnterListener.
 */
using UnityEngine;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.PathController
{
    public class PathCollision : MonoBehaviour
    {
        public float lowestY;//底部位置
        public bool DynamicCollision = false;
        private Transform m_trans;

        /// <summary>
        /// AStar动态资源编号
        /// </summary>
        private List<Vector2> IDs = new List<Vector2>();
        public float timer = 0.5f;
        public bool SetTimer = true;
        private Vector3 lastPos = Vector3.zero;
        private List<Vector3> checkList = new List<Vector3>();

        private Bounds m_bounds;
        private float m_fRadius = 1.0f;

        private List<UnityEngine.Events.UnityAction<GameObject>> m_listEnterFuns = new List<UnityEngine.Events.UnityAction<GameObject>>();

        private void Start()
        {
            m_trans = this.transform;

            CapsuleCollider cc = this.GetComponent<CapsuleCollider>();
            if(cc != null)
            {
                m_bounds = cc.bounds;
                // The footprint radius is the capsule radius, but never less than one tile.
                // Without a capsule collider it stays at 1.
                m_fRadius = Mathf.Max(cc.radius, Pathfinder.Instance.Tilesize);
            }

            if (SetTimer)
            {
                StartCoroutine(CoroutineUpdate(0.20f));
            }
        }

        private void Update()
        {
            // Per-frame polling is used only when SetTimer is off; otherwise the coroutine does
            // the same check.
            if (!SetTimer && m_trans.position != lastPos)
            {
                lastPos = this.transform.position;
                RemoveFromMap();
                UpdateMap();
            }
        }

        /// <summary>
        /// 如果被销毁，那么从地图移除
        /// </summary>
        void OnDisable()
        {
            // Zeroing lastPos makes the next poll after re-enabling treat the object as moved and
            // mark the grid again.
            lastPos = Vector3.zero;
            StopAllCoroutines();
            RemoveFromMap();
        }
        private void OnEnable()
        {
            // m_trans is set in Start, which runs after the first OnEnable. Returning here leaves
            // the first coroutine and registration to Start and the polling that follows.
            if(null ==m_trans)
            {
                return;
            }
            if (SetTimer)
            {
                StartCoroutine(CoroutineUpdate(0.20f));
            }
            // Old marks are undone through the records passed in IDs before new ones are made.
            RemoveFromMap();
            UpdateMap();
        }

        private void OnDestroy()
        {
            OnDisable();
            m_listEnterFuns.Clear();
        }
        public void UpdateMap()
        {
            if (this == null)
            {
                return;
            }
            DynamicSetupList(checkList);
            if (DynamicCollision)
            {
                Pathfinder.Instance.DynamicMapEdit(checkList, IDs, (byte)2); //子弹动态资源

            }
            else
            {
                Pathfinder.Instance.DynamicMapEdit(checkList, IDs, (byte)1); //英雄动态资源
            }
        }

        public void RemoveFromMap()
        {
            if (this != null && IDs != null && Pathfinder.Instance != null)
            {
                Pathfinder.Instance.DynamicRedoMapEdit(IDs);
            }
        }
        
        /// <summary>
        /// 不同位置需要检测的list
        /// </summary>
        private void DynamicSetupList(List<Vector3> checkList)
        {
            if (Pathfinder.Instance == null)
            {
                return;
            }

            checkList.Clear();
            float size = Pathfinder.Instance.Tilesize;//瓦片大小
            Vector3 myPos = m_trans.position;
            // Samples a square grid at half-tile spacing around the object. With radius 1 and tile
            // size 1, the offsets are −1, −0.5, 0 and 0.5 on each axis, giving 16 points; the
            // positive edge is excluded by the strict comparison.
            for (float x = -m_fRadius; x < m_fRadius; x += size / 2)
            {
                for (float z = -m_fRadius; z < m_fRadius; z += size / 2)
                {
                    checkList.Add(new Vector3(x, 0, z) + myPos);
                }
            }
        }

        

        private void OnTriggerEnter(Collider other)
        {
            // Each listener receives the other collider's GameObject, in the order the listeners
            // were added.
            for(int i=0;i<m_listEnterFuns.Count;++i)
            {
                m_listEnterFuns[i](other.gameObject);
            }
        }

        private System.Collections.IEnumerator CoroutineUpdate(float timer)
        {
            while (true)
            {
                // lastPos is shared with Update and OnDisable, so a reset to zero forces a re-mark
                // on the next tick.
                if (this.transform.position != lastPos)
                {
                    lastPos = this.transform.position;
                    RemoveFromMap();
                    UpdateMap();
                }
                yield return new WaitForSeconds(0.2f);
            }
        }

        public void AddEnterListener(UnityEngine.Events.UnityAction<GameObject> fun)
        {
            m_listEnterFuns.Add(fun);
        }
        public void RemoveEnterListener(UnityEngine.Events.UnityAction<GameObject> fun)
        {
            m_listEnterFuns.Remove(fun);
        }
    }
}
