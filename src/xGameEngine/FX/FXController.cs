/*
 * Plays table effects. PlayEffect checks the switches and the data, then _Create picks the quality
 * variant of the resource, takes a copy from the object cache, attaches it to a bind node or
 * places it at a location, scales it, and adds its FXActor to the active list. Update ticks each
 * active actor each frame and drops those that report they are done.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.Setter;
using xGameData.FX;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility;
using xGameUtility.Helper;

namespace xGameEngine.FX
{
    /// <summary>
    /// Plays the effects of the effect table: takes the effect's view from the object cache, puts
    /// it on its bind node (or at the given location), and ends it when its play time runs out.
    /// Looping effects (negative play time) last until RemoveLoopEffect.
    /// </summary>
    public class FXController : TSingleton<FXController>
    {
        /// <summary>
        /// The actors being played. GetActiveFX hands out this same list, not a copy, so callers
        /// see later adds and removals.
        /// </summary>
        private List<FXActor> m_listActive = new List<FXActor>();

        public FXController()
        {
            Enable = true;
            FXBaddish = FXData.FXBadd.GOOD;
        }

        public static FXController Instance
        {
            get { return GetInstance(); }
        }

        public bool Enable { get; set; }

        /// <summary>
        /// At LOW only the effects of the player's own actors are played.
        /// </summary>
        public FXData.FXBadd FXBaddish { get; set; }

        public int PlayerTeamID { get; set; }

        public FXData GetData(int id)
        {
            return TSingleton<FxDataManager>.GetInstance().GetData(id);
        }

        public IList<FXActor> GetActiveFX()
        {
            return m_listActive;
        }

        /// <summary>
        /// duration is the effect's play time, -1 for a looping effect and 0 when nothing was
        /// played. The param goes back to its pool.
        /// </summary>
        public FXActor PlayEffect(int id, FXParam param, out float duration)
        {
            duration = 0f;
            FXActor actor = null;
            FXData data = GetData(id);
            // A null param or a missing data row plays nothing, yet a non-null param is still
            // recycled below.
            if (Enable && data != null && param != null && (FXBaddish != FXData.FXBadd.LOW || param.IsMian))
            {
                // Any negative play time becomes -1, e.g. -5 gives -1, so callers test one value
                // for a looping effect.
                duration = data.PlayTime < 0f ? -1f : data.PlayTime;
                actor = _Create(data, param, duration);
            }
            if (param != null)
            {
                // This runs after _Create because _Create reads the param's fields; after
                // PlayEffect returns, the caller must not touch the param.
                TPoolClass<FXParam>.Recycle(param);
            }
            return actor;
        }

        public void RemoveLoopEffect(FXActor actor)
        {
            if (actor == null)
            {
                return;
            }
            // The actor is stopped before it leaves the list, so Update never ticks it again.
            actor.Stop();
            m_listActive.Remove(actor);
        }

        public void Update(float fElapseTime)
        {
            // Walking backwards lets RemoveAt drop an actor without skipping the one after it.
            for (int i = m_listActive.Count - 1; i >= 0; i--)
            {
                if (!m_listActive[i].Update(fElapseTime))
                {
                    m_listActive.RemoveAt(i);
                }
            }
        }

        public void Dispose()
        {
            for (int i = 0; i < m_listActive.Count; i++)
            {
                m_listActive[i].Stop();
            }
            m_listActive.Clear();
        }

        private FXActor _Create(FXData data, FXParam param, float duration)
        {
            // iQuality is cast to EffectQuality; at SIMPLE or Medium the path may gain "_L" or
            // "_M" when that resource exists.
            string path = TSingleton<LodResManager>.GetInstance().GetLodPath(data.ResPath, (EffectQuality)param.iQuality);
            // The copy comes out active at param.loc and may be a reused one.
            GameObject obj = TSingleton<GameObjectCacheMgr>.GetInstance().GetObject(path, param.loc, true) as GameObject;
            Transform follow = null;
            if (obj != null)
            {
                if (param.targetTrans != null)
                {
                    Transform bind = null;
                    if (!string.IsNullOrEmpty(data.BindNodeName))
                    {
                        bind = xGameObjectUtility.FindTransform(param.targetTrans, data.BindNodeName);
                    }
                    // With no bind node name, or a name not found under the target, the effect
                    // attaches to the target itself.
                    if (bind == null)
                    {
                        bind = param.targetTrans;
                    }
                    obj.transform.parent = bind;
                    // Zeroing the local position and rotation puts the effect exactly on the bind
                    // node.
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.identity;
                    follow = bind;
                }
                else
                {
                    obj.transform.position = param.loc;
                    if (param.rasierTrans != null)
                    {
                        obj.transform.rotation = param.rasierTrans.rotation;
                    }
                }
                // Table Scale is a percent times param.iScale, e.g. Scale 150 and iScale 2 give a
                // uniform scale of 3.
                obj.transform.localScale = Vector3.one * (data.Scale / 100.0f * param.iScale);
                if (param.onAttachToParent != null)
                {
                    param.onAttachToParent(obj);
                }
            }
            FXActor actor = new FXActor(data, obj, follow, duration, param.IsMian);
            m_listActive.Add(actor);
            return actor;
        }
    }
}
