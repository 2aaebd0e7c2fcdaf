using System;
using UnityEngine;
using UnityEngine.Events;
using xGameUtility;
using xGameUtility.Helper;
using xGameData.Charactor;
using xGameEngine.Audio;
using xGameEngine.MemCache.GameObjectCachePool;

namespace xGameEngine.Charactor
{
    /// <summary>
    /// Base of every actor placed in a level (heroes, soldiers, towers and AI objects). It owns the
    /// model object, the collision object and the pool they came from, and moves the model by a
    /// velocity and a facing that the controllers set.
    /// </summary>
    public class Charactor : IComparable
    {
        // Turn speed, degrees per second
        private const       float               ROTATE_SPEED        = 720.0f;

        protected           CharactorData       m_staticData        = null;

        private             GameObject          m_graphic           = null;
        private             GameObject          m_collision         = null;
        private             Transform           m_trans             = null;
        private             GameObjectCachPool  m_gameObjectPool    = null;

        private             Vector3             m_velocity          = Vector3.zero;
        private             Quaternion          m_rotation          = Quaternion.identity;
        private             bool                m_bRotating         = false;
        private             bool                m_bGravity          = true;
        private             bool                m_bCVisible         = true;

        public Charactor()
        {
        }

        /// <summary>
        /// Binds the static data and the objects. The model and the collision object may be the
        /// same object; the pool, when given, takes the model back on Dispose.
        /// </summary>
        protected void setParam(CharactorData staticData, GameObject graphic, GameObject collision, GameObjectCachPool gameObjectPool)
        {
            m_staticData = staticData;
            m_graphic = graphic;
            m_collision = collision != null ? collision : graphic;
            m_gameObjectPool = gameObjectPool;
            m_trans = m_graphic != null ? m_graphic.transform : null;
            m_velocity = Vector3.zero;
            m_rotation = m_trans != null ? m_trans.rotation : Quaternion.identity;
            m_bRotating = false;
            m_bGravity = true;
            m_bCVisible = true;
            Enable = false;
            colliderRaidus = 0.5f;
            colliderHigh = 2.0f;
            if (m_collision != null)
            {
                CapsuleCollider cc = m_collision.GetComponent<CapsuleCollider>();
                if (cc != null)
                {
                    colliderRaidus = cc.radius;
                }
                else
                {
                    colliderRaidus = xGameObjectUtility.GetBoundRaidus(m_collision);
                }
            }
        }

        public int InstanceID { get; set; }

        public bool Enable { get; set; }

        // Collision radius and height
        public float colliderRaidus { get; set; }

        public float colliderHigh { get; set; }

        public GameObject gameObject
        {
            get { return m_graphic; }
        }

        public Transform transform
        {
            get { return m_trans; }
        }

        public AudioSource audio
        {
            get { return m_graphic != null ? m_graphic.audio : null; }
        }

        /// <summary>
        /// Whether the actor is seen by the camera; a change calls onCVisible.
        /// </summary>
        public bool CVisible
        {
            get { return m_bCVisible; }
            set
            {
                if (m_bCVisible != value)
                {
                    m_bCVisible = value;
                    onCVisible(value);
                }
            }
        }

        protected virtual void onCVisible(bool bCVisible)
        {
        }

        public bool IsValid()
        {
            return m_trans != null && m_staticData != null;
        }

        // Runs fun on the model object and, when it is another object, on the collision object.
        public void ImplGameObjectFunction(UnityAction<GameObject> fun)
        {
            if (fun == null)
                return;
            if (m_graphic != null)
            {
                fun(m_graphic);
            }
            if (m_collision != null && m_collision != m_graphic)
            {
                fun(m_collision);
            }
        }

        public T GetGameObjectCompoent<T>() where T : Component
        {
            T ret = null;
            if (m_collision != null)
            {
                ret = m_collision.GetComponent<T>();
            }
            if (ret == null && m_graphic != null)
            {
                ret = m_graphic.GetComponent<T>();
            }
            return ret;
        }

        public T GetGameObjectCompoentInChildren<T>() where T : Component
        {
            if (null == m_graphic)
            {
                return null;
            }
            return m_graphic.GetComponentInChildren<T>();
        }

        /************************/
        /*   Movement           */
        /************************/

        /// <summary>
        /// A physical actor has a rigid body on its collision object that is not kinematic.
        /// </summary>
        public bool IsPhysics()
        {
            Rigidbody body = _GetRigidbody();
            return body != null && !body.isKinematic;
        }

        public void EnableGravity(bool bEnable)
        {
            m_bGravity = bEnable;
            Rigidbody body = _GetRigidbody();
            if (body != null)
            {
                body.useGravity = bEnable;
            }
        }

        public void EnableKinematic(bool bEnable)
        {
            Rigidbody body = _GetRigidbody();
            if (body != null)
            {
                body.isKinematic = bEnable;
            }
        }

        public void SetConstraint(RigidbodyConstraints constraints)
        {
            Rigidbody body = _GetRigidbody();
            if (body != null)
            {
                body.constraints = constraints;
            }
        }

        public void SetVelocity(Vector3 velocity)
        {
            m_velocity = velocity;
            Rigidbody body = _GetRigidbody();
            if (body != null)
            {
                body.velocity = velocity;
            }
        }

        public Vector3 GetVelocity()
        {
            return m_velocity;
        }

        public bool Moving
        {
            get { return m_velocity != Vector3.zero; }
        }

        public void Move(Vector3 offset)
        {
            if (m_trans == null)
                return;
            m_trans.position = m_trans.position + offset;
        }

        /// <summary>
        /// Moves by offset; lastPos is where the previous step ended, and the step is taken from
        /// the current position.
        /// </summary>
        public void Move(Vector3 offset, Vector3 lastPos)
        {
            Move(offset);
        }

        /// <summary>
        /// The facing the actor turns to. With bImmediately the model faces it at once; otherwise
        /// UpdateMove turns it at a fixed angular speed.
        /// </summary>
        public void RotateMove(Quaternion rotation, bool bImmediately = false)
        {
            m_rotation = rotation;
            if (bImmediately || m_trans == null)
            {
                if (m_trans != null)
                {
                    m_trans.rotation = rotation;
                }
                m_bRotating = false;
            }
            else
            {
                m_bRotating = true;
            }
        }

        public Quaternion CRotation
        {
            get { return m_rotation; }
        }

        /// <summary>
        /// Applies the velocity and the pending turn for one step.
        /// </summary>
        public void UpdateMove(float fElapseTime)
        {
            if (m_trans == null)
                return;
            if (m_velocity != Vector3.zero)
            {
                Vector3 v = m_velocity;
                Rigidbody body = _GetRigidbody();
                if (body != null)
                {
                    RigidbodyConstraints c = body.constraints;
                    if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                    if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                    if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                }
                m_trans.position = m_trans.position + v * fElapseTime;
            }
            if (m_bRotating)
            {
                float angle = Quaternion.Angle(m_trans.rotation, m_rotation);
                float step = ROTATE_SPEED * fElapseTime;
                if (angle <= step)
                {
                    m_trans.rotation = m_rotation;
                    m_bRotating = false;
                }
                else
                {
                    m_trans.rotation = Quaternion.Lerp(m_trans.rotation, m_rotation, step / angle);
                }
            }
        }

        /************************/
        /*   Life cycle         */
        /************************/

        public virtual void Update(float fTime, float fElapseTime)
        {
        }

        public virtual void FixUpdate(float fTime, float fElapseTime)
        {
        }

        public virtual bool OnAddToSecne(object[] paramters)
        {
            Enable = true;
            return true;
        }

        public virtual void OnRemoveFromScene(object[] paramters)
        {
        }

        public virtual void Reset()
        {
        }

        public virtual int CompareTo(object obj)
        {
            Charactor c = obj as Charactor;
            return (c != null && c.InstanceID == InstanceID) ? 0 : 1;
        }

        public virtual void PlayAudio(int audioID)
        {
            if (CVisible)
                TSingleton<AudioController>.GetInstance().PlayAudio(audioID, audio);
        }

        /// <summary>
        /// Gives the model back to the pool it came from and drops every reference. Subclasses
        /// that recycle themselves pass false here.
        /// </summary>
        public virtual void Dispose(bool bShouldRecycle)
        {
            if (m_graphic != null && m_gameObjectPool != null)
            {
                m_gameObjectPool.RecycleObject(m_graphic);
            }
            m_graphic = null;
            m_collision = null;
            m_trans = null;
            m_gameObjectPool = null;
            m_velocity = Vector3.zero;
            m_bRotating = false;
            Enable = false;
        }

        private Rigidbody _GetRigidbody()
        {
            if (m_collision != null)
            {
                return m_collision.rigidbody;
            }
            return m_graphic != null ? m_graphic.rigidbody : null;
        }
    }
}
