/*
 * Runs a buff attached to a DynamicCharactor: keeps its elapsed time, plays looping visual effects
 * on the bearer while it is visible, fires the configured end effects when the buff stops, and
 * stops the buff when configured interrupt events arrive. SetContext registers only the event
 * listeners that Data.InterruptFlag asks for, and Start resets the per-run flags. Update or
 * UpdatePVP then drives the effects each frame, and UpdatePVP also advances and checks the elapsed
 * time. The event handlers only set State to EBS_STOP, and Stop then runs the end effects, removes
 * the loop effects and drops the listeners. Save and Load persist only the elapsed time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameEngine.FX;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Abstract base for buffs whose bearer (Context) is a DynamicCharactor; each concrete subclass
    /// supplies Clone.
    /// </summary>
    public abstract class DynamicActorBuff : BuffBaseAction<DynamicCharactor>, IClone<DynamicActorBuff>
    {
        /// <summary>
        /// Holds only the effects that PlayEffect reported with a negative duration, treated here
        /// as looping; it is filled in Update or UpdatePVP and emptied by _ClearLoopEffect.
        /// </summary>
        private readonly List<FXActor> m_listLoopEffect = new List<FXActor>();

        /// <summary>
        /// Set to false by Start and to true by Stop.
        /// </summary>
        public bool       m_stop;
        /// <summary>
        /// Seconds elapsed since the buff started; UpdatePVP adds to it, _Restart zeroes it, and
        /// EditPastTime and Load overwrite it.
        /// </summary>
        protected float   m_fCurLastTime;
        /// <summary>
        /// True once the loop effects for the current cycle have been spawned; it goes back to
        /// false when any tracked loop effect starts fading out, so the next update spawns the
        /// whole set again.
        /// </summary>
        private bool      m_bPlayEffect;
        /// <summary>
        /// When true and Data.ExtraCondition is Disple, _InvokeEndEffect skips the end effects.
        /// </summary>
        private bool      m_IsDisple;

        public abstract DynamicActorBuff Clone();

        protected DynamicActorBuff()
        {
        }

        public float CurPastTime
        {
            get { return m_fCurLastTime; }
        }

        /// <summary>
        /// If base.Start refuses, the method returns false and leaves the flags untouched;
        /// otherwise it clears them so a reused instance starts without effects or a stop mark.
        /// </summary>
        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            m_bPlayEffect = false;
            m_IsDisple = false;
            m_stop = false;
            return true;
        }

        /// <summary>
        /// Only read by _InvokeEndEffect during Stop, so it has to be set before Stop to have any
        /// effect.
        /// </summary>
        public void SetDispleFlag(bool flag)
        {
            m_IsDisple = flag;
        }

        /// <summary>
        /// End effects are invoked first, while Context and Data are still in use, and base.Stop
        /// runs last. Reordering could make the end effects read state that base.Stop has already
        /// torn down. The interrupt listeners are removed while Context is still set; SetContext
        /// adds them again when the buff is reused.
        /// </summary>
        public override void Stop()
        {
            //显示buff结束时的特效
            _InvokeEndEffect();
            // Loop effects are handed back to FXController before the listeners go, so no looping
            // effect outlives the buff.
            _ClearLoopEffect();
            _RemoveEventListener();
            m_bPlayEffect = false;
            m_stop = true;
            base.Stop();
        }

        /// <summary>
        /// Overwrites rather than adds; under UpdatePVP, setting a value at or above fLastedTime
        /// makes the next update expire the buff.
        /// </summary>
        public void EditPastTime(float pastTime)
        {
            m_fCurLastTime = pastTime;
        }

        /// <summary>
        /// Writes one 4-byte float; Load reads exactly the same single value, so the two must stay
        /// in step.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            //保留buff的剩余时间
            bw.Write(m_fCurLastTime);
        }

        /// <summary>
        /// Returns false and logs if the read fails, for example at the end of the stream;
        /// m_fCurLastTime keeps its old value in that case.
        /// </summary>
        public bool Load(BinaryReader br)
        {
            try
            {
                m_fCurLastTime = br.ReadSingle();
            }
            catch (Exception exp)
            {
                DevDebug.LogError(string.Format("DynamicActorBuff Load error {0}", exp.ToString()));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both combat models call Update, which neither advances m_fCurLastTime nor expires the
        /// buff; that work happens only in UpdatePVP.
        /// </summary>
        public override void BuffUpdate(float pastTime)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                Update(pastTime);
            }
            else
            {
                Update(pastTime);
            }
        }

        /// <summary>
        /// Advances elapsed time and expires the buff, then handles effects. Example: fLastedTime
        /// 5, elapsed 4.9, pastTime 0.2 gives 5.1 &gt;= 5, so State becomes EBS_STOP and the method
        /// returns before touching effects. A fLastedTime of zero or below never expires here.
        /// </summary>
        public override void UpdatePVP(float pastTime)
        {
            if (State == BuffState.EBS_NONE)
            {
                return;
            }

            // Time accumulates in every state except EBS_NONE.
            m_fCurLastTime += pastTime;
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                return;
            }

            // Effects are handled only while the bearer is alive, the duration is non-zero (a
            // negative duration passes) and the buff data lists at least one effect.
            if (Context.Alive.Value && m_param.fLastedTime != 0 && Data.BuffEffects.Count > 0)
            {
                // Effects show only when the bearer's VisibleMask is zero or the bearer is on the
                // player's team.
                if (Context.VisibleMask == 0 || Context.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                {
                    // If any one tracked loop effect has started fading out, the whole set is
                    // cleared and m_bPlayEffect drops to false, so the next call replays every
                    // effect together.
                    if (m_bPlayEffect)
                    {
                        for (int i = 0; i < m_listLoopEffect.Count; ++i)
                        {
                            if (m_listLoopEffect[i].State == FXActor.EFXState.FadeOut)
                            {
                                m_bPlayEffect = false;
                                _ClearLoopEffect();
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < Data.BuffEffects.Count; i++)
                        {
                            // A fresh pooled FXParam is taken for each effect.
                            var tmpFxParam = TPoolClass<FXParam>.AutoCreate();
                            tmpFxParam.targetTrans = Context.transform;
                            tmpFxParam.iPlayerInstID = Context.InstanceID;
                            tmpFxParam.audioSource = Context.audio;
                            tmpFxParam.iScale = ((CharactorData)Context.staticData).EffectScale;
                            tmpFxParam.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                            // Flags whether the bearer's owner is the main hero's master, compared
                            // by ID.
                            tmpFxParam.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == Context.OwnerID;
                            tmpFxParam.onAttachToParent = Context.GetAttachSfxHandler();
                            tmpFxParam.TargetType = (int)Context.staticData.RoleType; 
                            tmpFxParam.teamId     = Context.TeamID;
                            tmpFxParam.skinId = Context.SkinID;
                            var duration = 0.0f;
                            // duration is an out value; only actors returned with a negative
                            // duration are kept for later cleanup, and the rest are left to
                            // FXController.
                            var tmpFxActor = TSingleton<FXController>.GetInstance().PlayEffect(Data.BuffEffects[i],tmpFxParam, out duration);
                            if (tmpFxActor != null && duration < 0.0f)
                            {
                                m_listLoopEffect.Add(tmpFxActor);
                            }
                        }
                        // Set even when no effect looped; the list then stays empty, the fade-out
                        // check never fires, and the effects do not replay until Start or Stop
                        // resets the flag.
                        m_bPlayEffect = true;
                    }
                }
            }
        }

        /// <summary>
        /// Differs from UpdatePVP: it needs State to be EBS_RUNNING, never advances elapsed time,
        /// and prefers the creator's skin for the effects.
        /// </summary>
        public override void Update(float fElpaseTime)
        {

            if (State == BuffState.EBS_RUNNING && Context.Alive.Value && m_param.fLastedTime != 0 && Data.BuffEffects.Count > 0)
            {
                if (Context.VisibleMask == 0 || Context.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                {
                    if (m_bPlayEffect)
                    {
                        for (int i = 0; i < m_listLoopEffect.Count; ++i)
                        {
                            if (m_listLoopEffect[i].State == FXActor.EFXState.FadeOut)
                            {
                                m_bPlayEffect = false;
                                _ClearLoopEffect();
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < Data.BuffEffects.Count; i++)
                        {
                            var tmpFxParam = TPoolClass<FXParam>.AutoCreate();
                            tmpFxParam.targetTrans = Context.transform;
                            tmpFxParam.iPlayerInstID = Context.InstanceID;
                            tmpFxParam.audioSource = Context.audio;
                            tmpFxParam.iScale = ((CharactorData)Context.staticData).EffectScale;
                            tmpFxParam.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                            tmpFxParam.onAttachToParent = Context.GetAttachSfxHandler();
                            tmpFxParam.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == Context.OwnerID;
                            tmpFxParam.TargetType = (int)Context.staticData.RoleType;
                            tmpFxParam.teamId     = Context.TeamID;
                            tmpFxParam.skinId     = Context.SkinID;
                            // If the buff's creator can still be found, its skin replaces the
                            // bearer's skin for this effect.
                            var buffCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(m_param.CreatorID);
                            if (buffCharactor != null)
                            {
                                tmpFxParam.skinId = buffCharactor.SkinID;
                            }
                            float duration = 0.0f;
                            var tmpFxActor = TSingleton<FXController>.GetInstance().PlayEffect(Data.BuffEffects[i], tmpFxParam, out duration);
                            if (tmpFxActor != null && duration < 0.0f)
                            {
                                m_listLoopEffect.Add(tmpFxActor);
                            }
                        }
                        m_bPlayEffect = true;
                    }
                }
            }

        }

        /// <summary>
        /// Listeners are registered only when base.SetContext leaves a bearer in place; they depend
        /// on both Context and Data being set.
        /// </summary>
        public override void SetContext(DynamicCharactor context, BaseBuffParam paramtmp)
        {
            base.SetContext(context, paramtmp);
            if (Context != null)
            {
                _AddEventListener();
            }
            else
            {
                _RemoveEventListener();
            }
        }

        /// <summary>
        /// Does nothing when the dispel condition applies or the bearer is no longer valid. raiser
        /// may be null if the creator can no longer be found.
        /// </summary>
        private void _InvokeEndEffect()
        {
            if (Data != null && Data.ExtraCondition == SkillEffectDataDefine.EEffectExtraCondition.Disple && m_IsDisple)
            {
                return;
            }
            if (CharactorHelper.IsValid(Context))
            {
                var raiser = DynamicCharactorMgr.GetInstance().FindCharactor(CreatorID);
                SkillParam stParam = SkillParam.AutoCreate();
                stParam.raiser = raiser;
                // Both the target and source locations are the bearer's current position.
                stParam.Targetloc = Context.transform.position;
                stParam.loc = Context.transform.position;
                stParam.SkillSourceType = CreatorSkillID;
                stParam.SkillIntanceID = m_param.SkillIntanceID;
                if (CharactorHelper.IsValid(Context))
                {
                    stParam.listTarget.Add(Context);
                }
                // Fires the first EndEffectCount entries of ListEndEffects in order, all sharing
                // the same stParam.
                for (int i = 0; i < Data.EndEffectCount; i++)
                {
                    TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(Data.ListEndEffects[i], stParam);
                }
            }
        }

        /// <summary>
        /// Each group of interrupt flags maps to one event: HITSTOP to damage, the alive flags to
        /// the bearer's Alive observable, any ADDBUFF flag to the add-buff event, MOVEMENT or
        /// NORMALATTACK to action change, and HIT to attack. Only the listeners needed are added.
        /// </summary>
        private void _AddEventListener()
        {
            if (Context != null && Data != null)
            {
                // 受击停止
                if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.HITSTOP))
                {
                    TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEventStop);
                }
                // Either alive flag registers the same handler, which then checks which flag
                // applies to the new value.
                if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ALIVEDISABLED) || SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ALIVEENABLED))
                {
                    Context.Alive.AddListener(_OnAliveChangeStop);
                }

                // 以下监听Buff相关的事件，然后对应的buff就停止了
                if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFCONTROL)
                    || SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFCONFUSE)
                    || SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFSTUN)
                    || SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFFREEZE)
                    || SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFSTATIC)
                    || SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFREPEL)
                    || SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFATTRACTION)
                    || SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFCANNONATTRACT))
                {
                    TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_EVENT_ADD_BUFF, _OnAddBuffEffectStopEvent);
                }

                if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.MOVEMENT)
                    || SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.NORMALATTACK))
                {
                    TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionStateChanged);
                }
                if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.HIT))
                {
                    TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnHitEventStop);
                }
            }
        }

        /// <summary>
        /// Removes all four event handlers and the Alive listener, whichever ones were actually
        /// added.
        /// </summary>
        private void _RemoveEventListener()
        {
            if (Context != null)
            {
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEventStop);
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_EVENT_ADD_BUFF, _OnAddBuffEffectStopEvent);
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionStateChanged);
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnHitEventStop);

                Context.Alive.RemoveListener(_OnAliveChangeStop);
            }
        }

        /// <summary>
        /// Resets only the elapsed time; the effect flags are handled by Start and Stop.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
        }

        /// <summary>
        /// Ignores damage events whose sender is not this buff's bearer.
        /// </summary>
        protected virtual void _OnDamageEventStop(object sender, EventArgs e)
        {
            if (!_ValidateEventRaiser(sender))
            {
                return;
            }

            // 是否受击停止
            if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.HITSTOP))
            {
                State = BuffState.EBS_STOP;
            }
        }

        protected virtual void _OnActiveDisalbedStop(bool bCur, bool bLast)
        {
            // 是否当前激活不可用停止
            if (!bCur && SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ACTIVEDISABLED))
            {
                State = BuffState.EBS_STOP;
            }
            // 是否当前激活可用停止
            else if (bCur && SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ACTIVEENABLED))
            {
                State = BuffState.EBS_STOP;
            }
        }

        /// <summary>
        /// bCur is the new Alive value. With ALIVEDISABLED, a change to true stops the buff except
        /// in PVP, where it is ignored. With ALIVEENABLED, a change to false stops it.
        /// </summary>
        protected virtual void _OnAliveChangeStop(bool bCur, bool bLast)
        {
            // 是否当前存活不可用停止
            if (bCur && SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ALIVEDISABLED))
            {
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                {
                    return;
                }
                State = BuffState.EBS_STOP;
            }
            // 是否当前存活可用停止
            else if (!bCur && SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ALIVEENABLED))
            {
                State = BuffState.EBS_STOP;
            }
        }

        /// <summary>
        /// Only events raised by the bearer count. This method stops the buff only when the
        /// MOVEMENT flag is set and the new action status falls between Move_Begin and Move_End
        /// inclusive.
        /// </summary>
        protected virtual void _OnActionStateChanged(object sender, EventArgs e)
        {
            if (!_ValidateEventRaiser(sender))
            {
                return;
            }

            ChangeActionArgs actionArgs = e as ChangeActionArgs;
            if (actionArgs == null)
            {
                return;
            }

            if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.MOVEMENT)
            && actionArgs.actionStatus >= (int)ActionStateType.Move_Begin && actionArgs.actionStatus <= (int)ActionStateType.Move_End)
            {
                State = BuffState.EBS_STOP;
            }
        }

        /// <summary>
        /// Reacts only when the sender is the bearer. The added buff's data is looked up by
        /// iBuffDataID; unknown IDs and buff types not listed below are ignored.
        /// </summary>
        protected virtual void _OnAddBuffEffectStopEvent(object sender, EventArgs e)
        {
            if (!_ValidateEventRaiser(sender))
            {
                return;
            }

            AddBuffArgs addBuffArgs = e as AddBuffArgs;
            if (addBuffArgs == null)
            {
                return;
            }

            SkillEffectData buffActionData;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(addBuffArgs.iBuffDataID, out buffActionData))
            {
                return;
            }

            // Each buff type stops this buff only if its matching ADDBUFF interrupt flag is set;
            // for example, an added STUN buff needs ADDBUFFSTUN.
            switch (buffActionData.BuffType)
            {
                case SkillEffectDataDefine.EBuffEffectType.CONTROL:
                    if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFCONTROL))
                    {
                        State = BuffState.EBS_STOP;
                    }
                    break;
                case SkillEffectDataDefine.EBuffEffectType.CONFUSE:
                    if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFCONFUSE))
                    {
                        State = BuffState.EBS_STOP;
                    }
                    break;
                case SkillEffectDataDefine.EBuffEffectType.STUN:
                    if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFSTUN))
                    {
                        State = BuffState.EBS_STOP;
                    }
                    break;
                case SkillEffectDataDefine.EBuffEffectType.FREEZE:
                    if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFFREEZE))
                    {
                        State = BuffState.EBS_STOP;
                    }
                    break;
                case SkillEffectDataDefine.EBuffEffectType.STATIC:
                    if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFSTATIC))
                    {
                        State = BuffState.EBS_STOP;
                    }
                    break;
                case SkillEffectDataDefine.EBuffEffectType.REPEL:
                    if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFREPEL))
                    {
                        State = BuffState.EBS_STOP;
                    }
                    break;
                case SkillEffectDataDefine.EBuffEffectType.ATTRACTION:
                    if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFATTRACTION))
                    {
                        State = BuffState.EBS_STOP;
                    }
                    break;
                case SkillEffectDataDefine.EBuffEffectType.CANNON_ATTRACT:
                    if (SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.ADDBUFFCANNONATTRACT))
                    {
                        State = BuffState.EBS_STOP;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true only when the sender is a DynamicCharactor and is this buff's bearer; any
        /// other sender, including null, gives false.
        /// </summary>
        protected bool _ValidateEventRaiser(object sender)
        {
            DynamicCharactor raiser = sender as DynamicCharactor;
            if (raiser == null || raiser != Context)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does not look at sender. It stops the buff when the attack's iAttackID matches the
        /// bearer's InstanceID, meaning the bearer made the attack, and the HIT flag is set.
        /// </summary>
        protected virtual void _OnHitEventStop(object sender, EventArgs e)
        {
            DamageInfo damage = e as DamageInfo;
            if (damage == null)
            {
                return;
            }

            if (Context == null)
            {
                return;
            }

            if (damage.iAttackID == Context.InstanceID && SkillEffectDataDefine.GetSpecificTriggerType(Data.InterruptFlag, SkillEffectDataDefine.EInterruptType.HIT))
            {
                State = BuffState.EBS_STOP;
            }
        }


        /// <summary>
        /// Asks FXController to remove each tracked loop effect, then empties the list; with an
        /// empty list it only clears it.
        /// </summary>
        protected void _ClearLoopEffect()
        {
            for (int i = 0; i < m_listLoopEffect.Count; ++i)
            {
                TSingleton<FXController>.GetInstance().RemoveLoopEffect(m_listLoopEffect[i]);
            }
            m_listLoopEffect.Clear();
        }
    }
}
