/*
 * Represents one timed, stackable tag attached to a character, with its overlap count, lifetime
 * and looping visual effects. Start resets the tag, marks it active and plays each effect from the
 * tag data, keeping the looping ones. Update adds up elapsed time and, for finite tags, resets the
 * tag to inactive once the lasting time is reached. Every reset path (Start, Stop, expiry and
 * Dispose) goes through _Reset, which removes tracked loop effects, clears the time, drops overlap
 * listeners and restores the overlap to InitCount. Overlap listeners must therefore be registered
 * after Start, or they are lost.
 */
using System.Collections.Generic;
using UnityEngine;
using xGameData.TriggerTag;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using xGameEngine.FX;

namespace selneRo.GameLogic.CharactorTriggerTag
{
    public class CharactorTagActor : System.IDisposable, IClone<CharactorTagActor>
    {
        private TriggerTagData m_data;
        private int m_iInstanceID;
        private float m_fTotalElapseTime;
        /// <summary>
        /// The overlap count is wrapped in a notifier so registered callbacks hear about changes.
        /// With null data it starts at 0.
        /// </summary>
        private TSimpleNotifier<int> m_curOverlap;
        private TagActorSate m_state;
        private int m_iContextInstanceID;
        /// <summary>
        /// Only effects reported with a negative duration are kept here, because they do not end on
        /// their own and must be removed in _Reset.
        /// </summary>
        private List<FXActor> m_listLoopFX = new List<FXActor>();

        protected CharactorTagActor()
        {

        }

        public CharactorTagActor(TriggerTagData data)
            : this()
        {
            this.m_data = data;
            if(m_data != null)
                this.m_curOverlap = new TSimpleNotifier<int>(m_data.InitCount);
            else
                this.m_curOverlap = new TSimpleNotifier<int>(0);
        }

        public int InstanceID
        {
            get { return this.m_iInstanceID; }
            internal set { this.m_iInstanceID = value; }
        }

        public int ContextInstanceID
        {
            get { return this.m_iContextInstanceID; }
            internal set { this.m_iContextInstanceID = value; }
        }

        public TagActorSate State
        {
            get
            {
                return this.m_state;
            }
        }

        public int CurrentOverlap
        {
            get
            {
                return this.m_curOverlap.Value;
            }
        }

        public TriggerTagData Data
        {
            get { return this.m_data; }
        }

        public void Dispose()
        {
            this._Reset();
            this.m_data = null;
        }

        /// <summary>
        /// Builds a fresh actor on the same data. Instance IDs, state, elapsed time and listeners
        /// are not carried over, and the overlap starts at InitCount.
        /// </summary>
        public CharactorTagActor Clone()
        {
            CharactorTagActor newtag = new CharactorTagActor(this.m_data);
            return newtag;
        }

        public void Start(Transform effectTrans, Vector3 pos, int rasierID)
        {
            if (null == m_data)
                return;
            this._Reset();
            this.m_state = TagActorSate.TagActorState_Active;
            if (this.m_data.FXs.Count > 0)
            {
                // The FX parameter comes from a pool and is shared by every effect played below.
                // Raiser transform, team and skin are filled only when the raiser ID resolves to a
                // valid character.
                var param = TPoolClass<FXParam>.AutoCreate();
                param.targetTrans = effectTrans;
                param.loc = pos;
                param.iPlayerInstID = m_iContextInstanceID;
                param.iQuality = (int)QualityManager.GetInstance().QualitySetter;
                DynamicCharactor rasier = DynamicCharactorMgr.GetInstance().FindCharactor(rasierID);
                if (selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.IsValid(rasier))
                {
                    param.rasierTrans = rasier.transform;
                    param.teamId = rasier.TeamID;
                    param.skinId = rasier.SkinID;
                }
                for (int i = 0; i < this.m_data.FXs.Count; i++)
                {
                    float fEffectTime = 0;
                    FXActor actor = FXController.GetInstance().PlayEffect(this.m_data.FXs[i], param, out fEffectTime);
                    if (null != actor && fEffectTime < 0)
                    {
                        this.m_listLoopFX.Add(actor);
                    }
                }
            }
        }

        public void Stop()
        {
            this._Reset();
        }

        /// <summary>
        /// Example: with LastedTime 3 and three calls of 1 second each, the total reaches 3 on the
        /// third call and the tag resets to inactive, after which the manager removes it. Infinite
        /// tags never expire here.
        /// </summary>
        public void Update(float fElapseTime)
        {
            if (null == this.m_data)
                return;
            if (this.State == TagActorSate.TagActorState_DeActive)
                return;
            if (!m_data.IsInfinite)
            {
                this.m_fTotalElapseTime += fElapseTime;
                if (this.m_fTotalElapseTime >= m_data.LastedTime)
                {
                    this._Reset();
                    return;
                }
            }
        }

        public void RegisteTagOverlapChangeCallback(UnityEngine.Events.UnityAction<int, int> callback)
        {
            this.m_curOverlap.AddListener(callback);
        }

        public void UnregisteTagOverlapChangeCallback(UnityEngine.Events.UnityAction<int, int> callback)
        {
            this.m_curOverlap.RemoveListener(callback);
        }

        /// <summary>
        /// Increments stop at MaxOverlap and decrements stop at 0, so the count stays within 0 to
        /// MaxOverlap when InitCount is in that range.
        /// </summary>
        public void IncreaseTagOverlap()
        {
            if (null == m_data)
                return;
            if (this.m_curOverlap.Value < this.m_data.MaxOverlap)
            {
                this.m_curOverlap.Value += 1;
            }
        }

        public void DecreaseTagOverlap()
        {
            if (null == m_data)
                return;
            if (this.m_curOverlap.Value > 0)
            {
                this.m_curOverlap.Value -= 1;
            }
        }

        public void ResetTagOverlap()
        {
            if (null == m_data)
                return;
            this.m_curOverlap.Value = this.m_data.InitCount;
        }

        private void _Reset()
        {
            for (int i = 0; i < this.m_listLoopFX.Count; i++)
            {
                FXController.GetInstance().RemoveLoopEffect(this.m_listLoopFX[i]);
            }
            this.m_listLoopFX.Clear();

            this.m_fTotalElapseTime = 0;
            // Listeners are removed before the value is reset, so no earlier callback is told
            // about the reset to InitCount.
            this.m_curOverlap.RemoveAllListener();
            if (null != m_data)
                this.m_curOverlap.Value = this.m_data.InitCount;
            this.m_state = TagActorSate.TagActorState_DeActive;
        }

        public enum TagActorSate
        {
            TagActorState_DeActive = 0,
            TagActorState_Active = 1,
        }
    } 
}
