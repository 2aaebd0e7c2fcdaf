/*
 * Moves this object after a target transform. FixedUpdate eases it toward BindRoot plus an offset,
 * or toward the midpoint with EnemyRoot at a lower speed, adds ShakeOffset, and asks SceneMgr to
 * recompute its scope once the object settles after a root change. Update counts down the delay
 * after which a root set by SetTempRoot becomes BindRoot, expires EnemyRoot, and passes the x and
 * z position to SceneMgr as its center. StopLerp snaps to a transform and locks onto BindRoot from
 * then on.
 */
using System;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.Utility
{
    public class StopCameraArgs : EventArgs
    {
        public bool stop;
    }

    public class BindController : MonoBehaviour
    {
        /// <summary>
        /// Set on enable or when the temporary root changes, and cleared in FixedUpdate once the
        /// object comes near its target position.
        /// </summary>
        private bool m_bRootChanged;
        private Transform m_transform;
        private Animation m_waitAnimation;

        private float m_keepTime;

        private Vector3 LastPos = Vector3.zero;
        public Transform BindRoot { get; set; }

        private Transform m_tempTrans = null;

        private Transform m_enemyTrans = null;
        private float m_lastEnmyTime = 0f;
        public Transform EnemyRoot
        {
            get
            {
                return m_enemyTrans;
            }
            set
            {
                m_enemyTrans = value;
                // Each assignment gives the enemy three seconds of framing before Update clears
                // it.
                m_lastEnmyTime = 3.0f;
            }
        }

        private Vector3 m_shakeOffset = new Vector3(0.0f,0.0f,0.0f);
        public Vector3 ShakeOffset
        {
            get
            {
                return m_shakeOffset;
            }
            set
            {
                m_shakeOffset = value;
            }
        }

        private Vector3 OffsetPos = Vector3.zero;
        public bool StopMove { get; set; }

        public bool Binded { get; private set; }

        /// <summary>
        /// Distance under which observer mode slows the follow speed.
        /// </summary>
        float fScope = 4f;
        Vector2 m_cameraPos = Vector2.zero;
        void Awake()
        {
        }

        void Start()
        {
            m_transform = transform;
            Binded = false;
            StopMove = false;
        }

        void OnEnable()
        {
            // On the first enable m_transform is still null because OnEnable runs before Start, so
            // the offset stays zero; later enables with a positive SkillOpType keep the horizontal
            // offset to BindRoot, which must then be set.
            m_bRootChanged = true;
            if (null != m_transform)
            {
                if (LevelScript.LevelUtility.DefaultSettingDefine.SkillOpType > 0)
                {
                    OffsetPos = m_transform.position - BindRoot.position;
                    OffsetPos.y = 0f;
                }else{
                    OffsetPos = Vector3.zero;
                }
            }
        }

        void OnDestroy()
        {
            BindRoot = null;
            m_transform = null;
        }

        public void Reset()
        {
            OffsetPos = Vector3.zero;
        }

        public Vector3 GetCurPointTerrainPos(float x, float y)
        {
            Vector3 pos = new Vector3(x, y, 0f);
            var camera = Camera.main;
            var ray = camera.ScreenPointToRay(pos);
            RaycastHit hit;
            LayerMask mask = (LayerMask)(1 << LayerMask.NameToLayer("Terrain"));
            if (Physics.Raycast(ray, out hit, float.MaxValue, mask))
            {
                return hit.point;
            }
            // A miss returns the zero vector, which looks the same as a hit at the origin.
            return new Vector3(0f, 0f, 0f);
        }

        public void SetTempRoot(Transform trans, float time, Animation waitAni = null)
        {
            m_bRootChanged = (m_tempTrans != trans);
            m_tempTrans = trans;
            m_keepTime = time;
            // The event is raised now, though BindRoot only changes once the keep time runs out in
            // Update.
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_LOOKAT_ACTOR_CHANGED, this, null);
        }

        public void StopLerp(Transform trans)
        {
            m_transform.position = trans.position;
            m_transform.rotation = Quaternion.identity;

            // From now on FixedUpdate copies BindRoot's position exactly each step; nothing shown
            // sets Binded back to false after Start.
            Binded = true;
            enabled = true;
        }

        void Update()
        {
            //在主相机设置了BindRoot之后再计时
            m_keepTime -= Time.deltaTime;
            if (m_keepTime <= 0.0f && m_tempTrans != BindRoot)
            {
                BindRoot = m_tempTrans;
            }

            m_lastEnmyTime -= Time.deltaTime;
            if(m_lastEnmyTime < 0.0f)
            {
                m_enemyTrans = null;
            }

            //FixedUpadte的更新频率不是取决于TargetFrameRate，而是受Time.timeScale控制，注意到动态时间修改！
            //可能有日后动画补偿的原因，对Update控制FPS的情况，补偿可能无法起作用！
            if (LevelScript.LevelUtility.DefaultSettingDefine.SkillOpType >= 1)
            {
                
                m_cameraPos.x = m_transform.position.x;
                m_cameraPos.y = m_transform.position.z;
            }
            else
            {
                m_cameraPos.x = m_transform.position.x;
                m_cameraPos.y = m_transform.position.z;
            }

            // The object's x and z feed SceneMgr as a 2D center each frame.
            TSingleton<selneRo.GameLogic.Others.SceneMgr.SceneMgr>.GetInstance().SetCenter(m_cameraPos, 6);
        }

        void FixedUpdate()
        {
            if (null == BindRoot)
                return;

            if (StopMove)
                return;

            if (Binded)
            {
                m_transform.position = BindRoot.position;
                return;
            }

            float speed = 10f;
            Vector3 pos = BindRoot.position + OffsetPos;
            if (null != EnemyRoot)
            {
                // With an enemy set, the target is the midpoint of the two and the follow speed
                // drops from 10 to 2.
                pos = (BindRoot.position + EnemyRoot.position) / 2f;
                speed = 2f;
            }

            if (TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().m_bObserverMode)
            {
                var dir = pos - m_transform.position;
                if (dir.magnitude < fScope)
                {
                    // Example: speed 10 at a distance of 2 with a scope of 4 gives 5; at 0.04 it
                    // gives 0.1, raised to the 0.2 floor.
                    speed = speed * dir.magnitude / fScope;
                    speed = Mathf.Max(0.2f, speed);
                }
            }

            // At a fixed step of 0.02 and speed 10, each step closes 20 percent of the remaining
            // gap.
            m_transform.position = Vector3.Lerp(m_transform.position, pos, Time.fixedDeltaTime * speed);

            //for billboard
            if (m_transform.rotation != Quaternion.identity)
            {
                m_transform.rotation = Quaternion.identity;
            }

           // Rotation was just reset to identity, so the shake offset moves along world axes.
           m_transform.Translate(ShakeOffset);
            
            if(m_bRootChanged)
            {
                // A squared distance under 0.5 means within about 0.71 units of the target, shake
                // included.
                if ((m_transform.position - pos).sqrMagnitude < 0.5f)
                {
                    {
                        TSingleton<selneRo.GameLogic.Others.SceneMgr.SceneMgr>.GetInstance().CaculateScope(1f, 1f, 1f, 1f);
                        m_bRootChanged = false;
                    }
                    
                }
            }
        }
    }
}
