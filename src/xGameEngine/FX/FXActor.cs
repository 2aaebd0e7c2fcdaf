using UnityEngine;
using xGameData.FX;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility;

namespace xGameEngine.FX
{
    /// <summary>
    /// One playing effect: its object (taken from the object cache), what it follows and how long
    /// it has left. A negative life time means it loops until removed.
    /// </summary>
    public class FXActor
    {
        /// <summary>
        /// FadeOut: the effect has ended (its time ran out or it was stopped).
        /// </summary>
        public enum EFXState
        {
            Playing = 0,
            FadeOut = 1,
        }

        private FXData m_data = null;
        private GameObject m_obj = null;
        private Transform m_follow = null;
        private float m_fLifeTime = 0f;
        private bool m_bHide = false;

        public FXActor(FXData data, GameObject obj, Transform follow, float fLifeTime, bool bMain)
        {
            m_data = data;
            m_obj = obj;
            m_follow = follow;
            m_fLifeTime = fLifeTime;
            IsMain = bMain;
            State = EFXState.Playing;
        }

        public int ID
        {
            get { return m_data != null ? m_data.ID : 0; }
        }

        public bool IsMain { get; private set; }

        public EFXState State { get; private set; }

        public GameObject EffectGameObject
        {
            get { return m_obj; }
        }

        public void GetTransform(out Vector3 position, out Quaternion rotation)
        {
            if (m_obj != null)
            {
                position = m_obj.transform.position;
                rotation = m_obj.transform.rotation;
            }
            else
            {
                position = Vector3.zero;
                rotation = Quaternion.identity;
            }
        }

        public void SetTransRotation(Quaternion rotation)
        {
            if (m_obj != null)
            {
                m_obj.transform.rotation = rotation;
            }
        }

        public void SetHide()
        {
            _SetVisible(false);
        }

        public void SetShow()
        {
            _SetVisible(true);
        }

        /// <summary>
        /// Moves with what it follows and counts down; false once it has ended.
        /// </summary>
        public bool Update(float fElapseTime)
        {
            if (State == EFXState.FadeOut)
            {
                return false;
            }
            if (m_obj != null && m_follow != null && m_obj.transform.parent == null)
            {
                m_obj.transform.position = m_follow.position;
            }
            if (m_fLifeTime >= 0f)
            {
                m_fLifeTime -= fElapseTime;
                if (m_fLifeTime <= 0f)
                {
                    Stop();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Ends the effect and gives its object back to the cache.
        /// </summary>
        public void Stop()
        {
            if (State == EFXState.FadeOut)
            {
                return;
            }
            State = EFXState.FadeOut;
            if (m_obj != null)
            {
                TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_obj);
                m_obj = null;
            }
            m_follow = null;
        }

        private void _SetVisible(bool bVisible)
        {
            if (m_bHide == !bVisible)
            {
                return;
            }
            m_bHide = !bVisible;
            if (m_obj != null)
            {
                m_obj.SetActive(bVisible);
            }
        }
    }
}
