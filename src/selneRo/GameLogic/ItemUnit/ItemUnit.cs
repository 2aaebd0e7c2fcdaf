/*
 * Models a dropped item that flies in an arc from its spawn point to TargetPos and can be picked
 * up by the main hero. The constructor stores the IDs, caches the pooled graphic's transform and
 * bound radius, finds the main hero, measures the flight distance and plays a spawn sound.
 * FixUpdate moves the object until EnableRemove turns true, which snaps it to TargetPos. Update
 * checks the hero's distance, and once CombatStrategy accepts a pickup it queues the unit in
 * ItemUnitMgr. That manager later calls playeffect and Dispose, which destroys the graphic.
 */
namespace selneRo.GameLogic.ItemUnit
{
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
    using xGameEngine.MemCache.GameObjectCachePool;
    using xGameUtility;
    using xGameUtility.Helper;
    using xGameEngine.FX;
    using xGameEngine.Audio;

    public class ItemUnit : IDisposable
    {
        protected ItemUnit()
        {
        }

        private int m_instanceID = -1;
        private int m_teamID = -1;
        private int m_itemID = -1;

        private DynamicCharactor hostCharactor;

        private Dictionary<string, Transform> m_dicUserTransform = new Dictionary<string, Transform>();

        public ItemUnit(GameObject gameObject, int dropID, int teamID, int instanceId, Vector3 targetpos)
        {
            this.m_itemID = dropID;
            this.m_teamID = this.m_itemID;
            this.InstanceID = instanceId;

            _InitGameObject(gameObject);
            this.TargetPos = targetpos;
            int heroID = LevelInfoManager.GetInstance().GetMainHeroID();
            hostCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(heroID);
            // Flights shorter than 0.5 units are not animated: setting EnableRemove places the
            // object at the target right away.
            this.m_fFlyTotalDis = Vector3.Distance(targetpos, this.transform.position);
            if (this.m_fFlyTotalDis < 0.5f)
            {
                this.EnableRemove = true;
            }

            // This vector points from the target back to the start, so FixUpdate subtracts it to
            // move toward the target.
            m_dir = this.transform.position - this.TargetPos;
            m_CurTime = 0;
            tangle = 0;
            m_StartQua = this.transform.rotation;
            TSingleton<AudioController>.GetInstance().PlayAudio(3805);

        }

        public int InstanceID
        {
            get;
            set;
        }

        public int TeamID
        {
            get
            {
                return this.m_teamID;
            }
        }

        public int ItemID
        {
            get
            {
                return this.m_itemID;
            }
        }

        private float m_fPickRadius = 1;

        public Transform transform
        {
            get
            {
                return m_trans;
            }
            private set
            {
                m_trans = value;
            }
        }

        public float pickRaidus
        {
            get
            {
                return m_fPickRadius;
            }
            protected set
            {
                m_fPickRadius = value;
            }
        }

        public Vector3 TargetPos { get; set; }
        private bool m_flysuccee = false;

        /// <summary>
        /// True once the flight has finished. Setting it true always snaps the object to TargetPos
        /// and restores the starting rotation, but the landing sound plays only on the change from
        /// false to true. ItemUnitMgr disposes a queued unit only while this is true.
        /// </summary>
        public bool EnableRemove
        {
            get
            {
                return this.m_flysuccee;
            }
            private set
            {
                if (value)
                {
                    this.transform.position = this.TargetPos;
                    this.transform.rotation = this.m_StartQua;

                    if (this.m_flysuccee != value)
                    {
                        TSingleton<AudioController>.GetInstance().PlayAudio(3806);
                    }
                }
                this.m_flysuccee = value;
            }
        }

        /// <summary>
        /// The pickup test uses zero radii and a range of 1 unit, not pickRaidus. It runs every
        /// frame, even while the item is still flying. A successful request only queues removal;
        /// the manager removes the unit after it has landed.
        /// </summary>
        public void Update(float fTime, float fElapseTime)
        {
            if (xGameObjectUtility.DistanceInScopeWithBound(this.transform.position, 0, this.hostCharactor.transform.position, 0, 1f))
                if (TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestPickItem(this.hostCharactor, this.ItemID))
                    TSingleton<ItemUnitMgr>.GetInstance().RemoveItemUnit(this.InstanceID);

        }


        /// <summary>
        /// Seconds since spawn, counted by FixUpdate and used for the time-outs below.
        /// </summary>
        float m_CurTime = 0;
        private float m_MaxTime = 5.0f;
        float m_fFlyTotalDis = 0;
        /// <summary>
        /// Arc phase in radians. It runs from 0 to π over the flight, and its sine sets the height.
        /// </summary>
        float tangle = 0;
        Vector3 m_dir = Vector3.zero;
        float m_speedy = 5f;

        Vector3 m_lastPos = Vector3.zero;
        Quaternion m_StartQua;
        /// <summary>
        /// Landing is forced once the elapsed time exceeds both m_MaxTime and 2 s. The phase grows
        /// by π per (distance / speed) seconds, so the arc finishes in the time needed to cover the
        /// distance at m_speedy. Example: distance 10 at speed 5 gives 2 s, so each 0.02 s tick
        /// adds about 0.0314 rad.
        /// </summary>
        public void FixUpdate(float fTime, float fElapseTime)
        {
            if (this.EnableRemove)
                return;

            m_CurTime += fElapseTime;
            if (m_CurTime > this.m_MaxTime && m_CurTime > 2.0f)
            {
                this.EnableRemove = true;
            }

            // After the arc is done, the object rests at height 0 at its current x and z. It
            // lands, snapping to the target, only after 2 s have passed.
            if (tangle > Mathf.PI)
            {
                this.transform.position = _gethighpos(0);
                if (m_CurTime > 2.0f)
                    this.EnableRemove = true;
            }
            else
            {
                tangle += Mathf.PI / ((m_fFlyTotalDis / m_speedy)) * fElapseTime;

                // This step changes only x and z in effect, because the next line replaces y with
                // the arc height.
                this.transform.position -= m_dir.normalized * m_speedy * fElapseTime;
                this.transform.position = _gethighpos(tangle);
            }
        }

        public bool OnAddToSecne(object[] paramters)
        {
            return true;
        }

        public void OnRemoveFromScene(object[] paramters)
        {
        }

        /// <summary>
        /// Destroys the graphic immediately and drops the transform. After this, playeffect and
        /// findUserTransform no longer find a transform.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.m_graphic != null)
            {
                this.m_trans = null;

                GameObject.DestroyImmediate(this.m_graphic);
            }
        }

        /// <summary>
        /// The effect is placed at the item's current position. Call it before Dispose, since it
        /// returns early once the transform is gone.
        /// </summary>
        public void playeffect()
        {
            if (null == this.transform)
                return;
            FXParam fparam = TPoolClass<FXParam>.AutoCreate();
            fparam.targetTrans = this.transform;
            fparam.loc = this.transform.position;
            fparam.iPlayerInstID = this.InstanceID;
            fparam.iQuality = (int)TSingleton<xGameEngine.FX.QualityManager>.GetInstance().QualitySetter;
            float duration = 0f;
            FXActor fxActor = TSingleton<FXController>.GetInstance().PlayEffect(10015, fparam,out duration);
        }

        public void Reset()
        {

        }

        //这个接口一定要放到其他接口的开始，因为其他接口也许会引用到gameObject
        public void ImplGameObjectFunction(UnityAction<GameObject> fun)
        {
            if (m_graphic != null)
            {
                fun(m_graphic);
            }
        }

        /// <summary>
        /// Returns null when the unit has no graphic.
        /// </summary>
        public T GetGameObjectCompoent<T>() where T : UnityEngine.Component
        {
            if (null == m_graphic)
            {
                return null;
            }

            return m_graphic.GetComponent<T>();
        }

        public T GetGameObjectCompoentInChildren<T>() where T : UnityEngine.Component
        {
            if (null == m_graphic)
            {
                return null;
            }

            return m_graphic.GetComponentInChildren<T>();
        }

        /// <summary>
        /// Searches only direct children of the graphic and returns the first match, or null.
        /// </summary>
        public T GetGameObjectCompoentInChild<T>() where T : UnityEngine.Component
        {
            if (null == m_graphic)
            {
                return null;
            }

            for (int i = 0; i < m_graphic.transform.childCount; i++)
            {
                if (m_graphic.transform.GetChild(i).GetComponent<T>() != null)
                {
                    return m_graphic.transform.GetChild(i).GetComponent<T>();
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps x and z and sets an absolute height of |sin(angle)| × 3: 0 at the ends of the arc
        /// and 3 at π/2. The height does not depend on the start or target heights.
        /// </summary>
        private Vector3 _gethighpos(float currentDist)
        {
            float height = 0.0f;
            height = Mathf.Abs(Mathf.Sin(currentDist)) * 3f;
            var pos = this.transform.position;
            return new Vector3(pos.x, height, this.transform.position.z);
        }
        #region HP panel

#pragma warning disable 169
        GameObject m_graphic = null;
#pragma warning restore 169
        private Transform m_trans;
        protected GameObject m_uiObject = null;

        /// <summary>
        /// Packs the 0–1 channels into a 24-bit RGB value, writes it as hex, left-pads it to six
        /// digits and wraps the message as [RRGGBB]msg[-]. Example: Color(0, 0.5, 1) gives 0, 127
        /// and 255, then 0x7FFF, "7FFF", "007FFF", and finally "[007FFF]msg[-]".
        /// </summary>
        public static string FormatColorSting(Color colr, string Msg)
        {
            int value = ((((int)(colr.r * 255)) << 16) | (((int)(colr.g * 255)) << 8) | (((int)(colr.b * 255))));
            string strInputRGB = value.ToString("X");
            int nLen = strInputRGB.Length;
            for (int i = nLen; i < 6; i++)
            {
                strInputRGB = "0" + strInputRGB;
            }

            string strColor = string.Format("[{0}]{1}[-]", strInputRGB, Msg);
            return strColor;
        }

        /// <summary>
        /// Results are cached by key. A cached Transform that Unity has destroyed compares equal to
        /// null, so it is looked up again. When no child matches, the root transform is returned
        /// and cached under that key.
        /// </summary>
        public Transform findUserTransform(string key)
        {
            Transform ret = null;

            if (m_dicUserTransform.TryGetValue(key, out ret) && null != ret) return ret;

            if (null != this.transform)
            {
                ret = xGameObjectUtility.FindTransform(this.transform, key);

                if (ret == null)
                {
                    ret = this.transform;
                }
            }

            if (null != ret)
            {
                m_dicUserTransform[key] = ret;
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// A null object leaves the transform and pick radius unset. Otherwise the pick radius
        /// comes from the object's bounds.
        /// </summary>
        private void _InitGameObject(GameObject gameObject)
        {
            m_graphic = gameObject;

            if (null == m_graphic)
            {
                return;
            }

            m_trans = m_graphic.transform;

            m_fPickRadius = xGameObjectUtility.GetBoundRaidus(m_graphic);
        }
    }
}
