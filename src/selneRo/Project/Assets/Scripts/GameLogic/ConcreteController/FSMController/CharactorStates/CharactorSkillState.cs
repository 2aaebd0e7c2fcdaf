/*
 * Runs a character's skill cast as a state-machine state, and defines the abstract base that binds
 * every such state to one DynamicCharactor. SetParam stores the skill slot and subscribes to skill
 * requests; SetContext then resolves that slot's HeroSkillModel, whose ID and level listeners load
 * the animation, its length and its key window. OnEnter announces the cast and may fire release
 * effects, while Update times the animation, toggles interruptibility and movement input around
 * the key window, and finally requests an attack or idle action. Animation key events apply the
 * skill, play audio and spawn effects, and looping effects are kept until exit or disposal.
 */
using System;
using System.Collections.Generic;

using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Animation;
using xGameUtility;

using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameEngine.FX;


namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    
    public class CharactorSkillState : CharactorIdleState
    {
        #region attribute
        /// <summary>
        /// Normalized animation time where the key window opens; it stays 1.0 until _InitAnimation
        /// loads the first common attack key.
        /// </summary>
        protected float m_fKeyStart = 1.0f;

        /// <summary>
        /// Normalized time where the key window closes, taken from the last common attack key; the
        /// window excludes this value.
        /// </summary>
        protected float m_fKeyEnd = 1.0f;

        /// <summary>
        /// Seconds since OnEnter, compared against m_fTotalPlayTime in Update.
        /// </summary>
        protected float m_fCurTime;

        /// <summary>
        /// Clip length from _InitAnimation; after Dispose it is 0, so Update would end the state on
        /// its first frame until an animation is loaded.
        /// </summary>
        protected float m_fTotalPlayTime;

        /// <summary>
        /// Counts _CmpAttack calls during a cast; reset in OnEnter and Dispose.
        /// </summary>
        protected int m_iKeyStep = 0;

        /// <summary>
        /// Gates both state-machine interruption and acceptance of new skill requests in
        /// _OnReqUseSkillEvent.
        /// </summary>
        protected bool m_bCanInterrupt = true;

        /// <summary>
        /// Skill slot index; it has to be set through SetParam before the context is bound, because
        /// OnSetContextCallback looks the model up by it.
        /// </summary>
        protected int m_iSkillIndex = -1;

        /// <summary>
        /// Targets and data from the latest accepted UseSkillArgs; OnEnter and _CmpSkill read it,
        /// OnExit drops it.
        /// </summary>
        protected SkillParam m_param = null;

        protected HeroSkillModel m_skillModel = null;

        /// <summary>
        /// Effects reported with a play length of -1, kept so _ResetLoopEffect can remove them from
        /// FXController.
        /// </summary>
        protected List<xGameEngine.FX.FXActor> m_listLoopEffect = new List<FXActor>();

        #endregion

        #region interface

        public CharactorSkillState()
        {

        }

        public override void Dispose(bool bShouldRecycle)
        {
            // Base disposal unbinds the context first, running OnRemoveContextCallback while the
            // skill model is still set, and passes false so recycling happens only here after the
            // fields are reset.
            base.Dispose(false);
   
            _ResetLoopEffect();

            m_fKeyStart = 1.0f;

            m_fKeyEnd = 1.0f;

            m_fCurTime = 0;

            m_fTotalPlayTime = 0;

            m_iKeyStep = 0;

            m_bCanInterrupt = true;

            m_iSkillIndex = -1;

            m_param = null;

            m_skillModel = null;

            if (bShouldRecycle)
                TPoolClass<CharactorSkillState>.Recycle(this);
        }

        /// <summary>
        /// Each call registers _OnReqUseSkillEvent with the level event manager; the index only
        /// takes effect on the next SetContext.
        /// </summary>
        public void SetParam(int iSkillIndex)
        {
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQSKILL, _OnReqUseSkillEvent);

            m_iSkillIndex = iSkillIndex;

        }

        /// <summary>
        /// Target indices above 30 always may interrupt; lower ones follow m_bCanInterrupt, which
        /// is false inside the key window.
        /// </summary>
        public override bool CanInterrupt(int iIndex)
        {
            if (iIndex > 0 && iIndex > 30)
            {
                return true;
            }
            else
            {
                return m_bCanInterrupt;
            }
        }

        /// <summary>
        /// Entry is allowed only with a loaded skill and level model, a live actor, and an
        /// ACS_ATTACK_AVAILABLE state that exists and is true.
        /// </summary>
        public override bool TryChange()
        {
            if (null == m_skillModel)
                return false;

            if (null == m_skillModel.LevelModel || null == m_skillModel.Model)
                return false;

            if (false == m_context.Alive.Value)
                return false;

            bool bCanAttack = true;
            if (!m_context.GetState((int)EActorState.ACS_ATTACK_AVAILABLE, out bCanAttack))
                return false;

            if (!bCanAttack)
                return false;

            return true;
        }

        public override bool OnEnter()
        {
            if (null == m_skillModel)
                return false;

            if (!base.OnEnter())
                return false;

            m_fCurTime = 0;

            m_iKeyStep = 0;

            // Requests are refused from entry until Update first finds the clip outside the key
            // window.
            m_bCanInterrupt = false;

            // Movement input follows the skill's Moveable flag for the cast.
            InputControllEvent evt = TEventArgs<InputControllEvent>.AutoCreate();
            evt.Enable = m_skillModel.Model.Moveable;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_context, evt);

            // Select-release skills pick targets immediately and fire each release effect, but
            // only when the selection left at least one target; this reads m_param, which
            // _OnReqUseSkillEvent fills.
            if(m_skillModel.Model.ReleaseType == xGameData.Skill.SkillModelDefine.ESkillReleaseType.CST_RELEASE_SELECT)
            {
                UseHeroSkillHelper.SelectSkillTarget(m_context, m_skillModel.Model, m_param);

                for (int i = 0; i < m_skillModel.LevelModel.ReleaseSkillEffect.Count; i++)
                {
                    if(m_param.listTarget.Count > 0)
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skillModel.LevelModel.ReleaseSkillEffect[i], m_param);
                }
            }

            UseSkillSuccessArgs arg = TEventArgs<UseSkillSuccessArgs>.AutoCreate();
            arg.SkillID = m_skillModel.ID;
            arg.SkillIndex = m_iSkillIndex;

            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, m_context, arg);
     

            // ACS_INVIN is cleared for the cast and set again in OnExit.
            m_context.SetState((int)EActorState.ACS_INVIN, false);

            return true;
        }

        public override bool OnExit()
        {
            m_param = null;

            // The end event carries the same skill ID and slot as the success event raised in
            // OnEnter.
            UseSkillSuccessArgs arg = TEventArgs<UseSkillSuccessArgs>.AutoCreate();
            arg.SkillID = m_skillModel.ID;
            arg.SkillIndex = m_iSkillIndex;

            m_bCanInterrupt = true;

            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_END, m_context, arg);
          
            m_context.SetState((int)EActorState.ACS_INVIN, true);

            _ResetLoopEffect();

            return base.OnExit();
        }

        public override int Update(float fElapseTime)
        {
            m_fCurTime += fElapseTime;

            // No animation name, or an animation component without this clip, finishes the skill
            // in one frame: completion bookkeeping, the attack check that may apply the skill,
            // then the follow-up action request.
            if (m_strAnimName == string.Empty || (null != m_context.animation && !m_context.animation.HasAnimation(m_strAnimName)))
            {
                UseHeroSkillHelper.CmplAfterUseSkill(m_skillModel.ID, m_context);

                m_bCanInterrupt = true;

                _CmpAttack();

                _OnUpdateEnd();
           
                return (int)FsmReturn.Succeed;
            }

            //over total play time then back to idle
            if (m_fCurTime >= m_fTotalPlayTime)
            {
                _OnUpdateEnd();

                return (int)FsmReturn.Succeed;
            }

            // Inside the key window, input is raised only when move control differs from Moveable;
            // outside it, input is re-enabled only if it is currently off.
            if (null != m_context.animation && m_context.animation.IsPlaying(m_strAnimName))
            {
                // Example with keys 0.3 and 0.7: at 0.5 the state is uninterruptible and movement
                // is set to Moveable; at 0.8 it is interruptible again and disabled input is
                // turned back on.
                float fCurNormlizedTime = m_context.animation.CurNormlizedTime();

                if (fCurNormlizedTime >= m_fKeyStart && fCurNormlizedTime < m_fKeyEnd)
                {
                    m_bCanInterrupt = false;

                    if (m_context.MoveControl.Value != m_skillModel.Model.Moveable)
                    {
                        InputControllEvent evt = TEventArgs<InputControllEvent>.AutoCreate();
                        evt.Enable = m_skillModel.Model.Moveable;
                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_context, evt);
                    }
                }
                else
                {
                    m_bCanInterrupt = true;

                    if (m_context.MoveControl.Value == false)
                    {
                        InputControllEvent evt = TEventArgs<InputControllEvent>.AutoCreate();
                        evt.Enable = true;
                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_context, evt);
                    }
                }
            }
           
            return (int)FsmReturn.Continue;
        }
        #endregion

        #region implement
        /// <summary>
        /// The animation comes from the skill model in _InitAnimation instead.
        /// </summary>
        protected override void _SelectAnimation()
        {
            //dont call base
        }

        protected override void OnSetContextCallback(ConcreteCharactor.DynamicCharactor context)
        {
            base.OnSetContextCallback(context);

            if (null != context)
            {
                // Resolving by m_iSkillIndex means SetParam has to run first; with no model the
                // state stays inert and TryChange refuses entry.
                m_skillModel = context.GetSkillModelByIndex(m_iSkillIndex);

                if (null == m_skillModel)
                {
                    return;
                }

                // Animation data is loaded later, when the skill ID or level changes or
                // OnMdlChanged runs, not here.
                m_skillModel.AddIDChangeListener(_OnAttackSkillIDChanged);
                m_skillModel.level.AddListener(_OnSkillLevelChanged);
            }
        }

        /// <summary>
        /// Reloads clip data for the current skill after the character's GameObject changes.
        /// </summary>
        protected void OnMdlChanged(GameObject newObj)
        {
            if (null == m_skillModel )
            {
                return;
            }
            
            _InitAnimation(m_skillModel.ID);
        }

        protected override void OnRemoveContextCallback(ConcreteCharactor.DynamicCharactor context)
        {
            if (null != m_skillModel)
            {
                m_skillModel.RemoveIDChangeListener(_OnAttackSkillIDChanged);
                m_skillModel.level.RemoveListener(_OnSkillLevelChanged);
                m_skillModel = null;
            }

            // m_context still points at the outgoing actor here, because SetContext calls this
            // before reassigning it.
            if (null != m_context.animation && m_context.animation.HasAnimation(m_strAnimName))
            {
                m_context.animation.UnregisterKeyEvent(m_strAnimName, _OnAnimKeyEvent);
            }

            base.OnRemoveContextCallback(context);
        }

        protected void _OnAttackSkillIDChanged(int iCur, int iLast)
        {
            _InitAnimation(iCur);
        }

        /// <summary>
        /// Loads the animation once a level model exists, then unsubscribes, so later level changes
        /// no longer reload it through this path.
        /// </summary>
        protected void _OnSkillLevelChanged(int iCur, int iLast)
        {
            if (null == m_skillModel.LevelModel)
            {
                return;
            }

            _InitAnimation(m_skillModel.ID);
            m_skillModel.level.RemoveListener(_OnSkillLevelChanged);
        }

        protected void _OnReqUseSkillEvent(object sender, EventArgs e)
        {
            ConcreteCharactor.DynamicCharactor actor = sender as ConcreteCharactor.DynamicCharactor;

            // Only requests raised by this state's own actor, carried as UseSkillArgs for the same
            // skill ID and arriving while interruptible, replace m_param.
            if (null == actor || actor != m_context || null == m_context)
            {
                return;
            }

            if (null == m_skillModel)
                return;

            UseSkillArgs args = e as UseSkillArgs;
            if (null == args)
            {
                return;
            }

            if (args.SkilID != m_skillModel.ID)
            {
                return;
            }

            if(false == m_bCanInterrupt)
            {
                return;
            }

            m_param = args.param;
        }

        /// <summary>
        /// Loads the clip name, length and key window for the current skill model; the name is
        /// stored even when the actor has no animation component.
        /// </summary>
        protected void _InitAnimation(int SkillID)
        {
            if (null == m_skillModel)
                return;

            if(null == m_skillModel.LevelModel)
            {
                return;
            }

            m_strAnimName = m_skillModel.Model.SkillAnimation;

            if (null == m_context|| null == m_context.animation)
                return;

            if (null != m_context.animation)
            {
                // Dropping any earlier registration first keeps repeated loads from stacking key
                // handlers.
                m_context.animation.UnregisterKeyEvent(m_strAnimName, _OnAnimKeyEvent);

                // A negative length leaves the previous play time and key window in place.
                if (m_context.animation.GetAnimationLength(m_strAnimName) < 0)
                {
                    return;
                }

                m_fTotalPlayTime = m_context.animation.GetAnimationLength(m_strAnimName);

                //here we assume that attack animation first registed key event was th atk successed time
                IList<float> ckeys = m_skillModel.LevelModel.GetCommonAttackKeys();

                // Example: keys 0.3, 0.5 and 0.7 give a window from 0.3 up to but not including
                // 0.7; the key list needs at least one entry.
                m_fKeyStart = ckeys[0];
                m_fKeyEnd = ckeys[ckeys.Count - 1];

                if (null != m_context.animation && m_context.animation.HasAnimation(m_strAnimName))
                {
                    m_context.animation.RegisterKeyEvent(m_strAnimName, _OnAnimKeyEvent);
                }
            }
        }

        protected virtual void _OnAnimKeyEvent(xGameData.Animation.AnimationKeyInfo keyInfo)
        {
            // Keys arriving while the state is not running are ignored.
            if(false == m_bRunning)
            {
                return;
            }

            if (keyInfo.KeyType == AnimationKeyDefine.KeyType.KT_LOGIC)
            {
                if(false == m_context.Alive.Value)
                {
                    return;
                }

                if (null == m_skillModel)
                    return;

                // Attack-complete keys only do completion bookkeeping; attack-success keys apply
                // the skill if the actor still owns a skill with this ID.
                if (keyInfo.KeyAction == (int)AnimationKeyDefine.KeyLogicAction.KLA_ATTACK_COMPLETE)
                {
                    UseHeroSkillHelper.CmplAfterUseSkill(m_skillModel.ID, m_context);

                }
                else if (keyInfo.KeyAction == (int)AnimationKeyDefine.KeyLogicAction.KLA_ATTACK_SUCCESS)
                {
                    HeroSkillModel model = m_context.GetSkillModelBySkillID(m_skillModel.ID);
                    if (null == model)
                    {
                        return;
                    }

                    _CmpSkill();
                }
            }
            else if(keyInfo.KeyType == AnimationKeyDefine.KeyType.KT_AUDIO)
            {
                m_context.PlayAudio(keyInfo.KeyAction);
            }
            else if(keyInfo.KeyType == AnimationKeyDefine.KeyType.KT_EFFECT)
            {
                //play effect here

                //effect LOD control
                if (m_context.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID || m_context.VisibleMask == 0)
                {
                    // Effects spawn only for actors on the player's team or with VisibleMask 0,
                    // scaled and tagged from the actor's data and the quality setting.
                    FXParam param = TPoolClass<FXParam>.AutoCreate();
                    param.targetTrans = m_context.transform;
                    param.audioSource = m_context.audio;
                    param.iScale = ((xGameData.Charactor.CharactorData)m_context.staticData).EffectScale;
                    param.iQuality = (int)(TSingleton<QualityManager>.GetInstance().QualitySetter);
                    param.onAttachToParent = m_context.GetAttachSfxHandler();
                    param.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == m_context.OwnerID;
                    param.TargetType = (int)m_context.staticData.RoleType;
                    param.teamId = m_context.TeamID;
                    param.skinId = m_context.SkinID;
                    float fPlayLength = 1.0f;
                    // PlayEffect reports the play length; -1 marks a looping effect that must be
                    // removed explicitly.
                    FXActor actor = TSingleton<FXController>.GetInstance().PlayEffect(keyInfo.KeyAction, param, out fPlayLength);

                    //management speical loop effect
                    if (null != actor && fPlayLength == -1.0f) //play forever
                    {
                        m_listLoopEffect.Add(actor);
                    }
                }
            }
        }

        protected void _CmpAttack()
        {
            if(false == m_bRunning)
            {
                return;
            }

            // The step count rises before any check, so a call that then returns early still
            // counts.
            m_iKeyStep++;

            if (false == m_context.Alive.Value)
            {
                return;
            }

            if (null == m_skillModel)
                return;

            bool bFlag = true;
            if (!m_context.GetState((int)EActorState.ACS_ATTACK_AVAILABLE, out bFlag))
            {
                return;
            }

            HeroSkillModel model = m_context.GetSkillModelBySkillID(m_skillModel.ID);
            if (null == model)
            {
                return;
            }

            // Targeting skills need a current enemy before the skill is applied.
            if (model.Model.OprationType == xGameData.Skill.SkillModelDefine.ESkillOperationType.COT_TARGETING &&
                 null == m_context.CurrentEnemy)
                return;

            _CmpSkill();
            
        }

        protected void _CmpSkill()
        {
            if(false == m_bRunning)
            {
                return;
            }

            if (null != m_param && null != m_skillModel)
            {
                // Applies the skill against the stored request: re-selects targets, plays its
                // visuals, then invokes its level effects.
                UseHeroSkillHelper.SelectSkillTarget(m_context, m_skillModel.Model, m_param);

                UseHeroSkillHelper.PlaySkillEffect(m_context.transform, m_skillModel.Model, m_param);

                UseHeroSkillHelper.InvokeSkillEffect(m_skillModel.LevelModel, m_param);
            }
        }

        protected void _OnUpdateEnd()
        {
            m_bCanInterrupt = true;
        

            // The follow-up is attack when the actor can still attack, otherwise idle, raised as a
            // change-action request rather than a direct transition.
            ActorActionStatus status = ActorActionStatus.AS_IDLE;
            if (CharactorHelper.ActorCanAttack(m_context))
            {
                status = ActorActionStatus.AS_ATTACK;
            }
            else
            {
                status = ActorActionStatus.AS_IDLE;
            }

            ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
            args.actionStatus = (int)status;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, args);
        }

        protected void _ResetLoopEffect()
        {
            // Removes every tracked looping effect and empties the list, so exit and disposal can
            // both call it.
            for (int i = 0; i < m_listLoopEffect.Count; i++)
            {
                TSingleton<FXController>.GetInstance().RemoveLoopEffect(m_listLoopEffect[i]);
            }

            m_listLoopEffect.Clear();
        }

        #endregion
    }

    /// <summary>
    /// Base for character states: holds the bound DynamicCharactor and routes every context change
    /// through the two callbacks.
    /// </summary>
    public abstract class DynamicCharactorState : IClear, IDisposable2, xGameUtility.TFSM.TState<selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor>
    {

        protected ConcreteCharactor.DynamicCharactor m_context;

        public abstract bool TryChange();
        public abstract bool CanForceInterrupt(int iTargetIndex);
        public abstract bool CanInterrupt(int iTargetIndex);

        public abstract bool OnEnter();
        public abstract bool OnExit();

        public abstract int Update(float fElapseTime);

        public abstract void FixedUpdate(float fElapseTime);

        public abstract void Save(System.IO.BinaryWriter bw);

        public abstract void Load(System.IO.BinaryReader br);


        public int Index { get; set; }

        public void SetContext(selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor context)
        {
            // The old context's remove callback runs before m_context is replaced, and the set
            // callback runs even when the new context is null.
            if (null != m_context)
            {
                OnRemoveContextCallback(m_context);
            }

            m_context = context;

            OnSetContextCallback(m_context);

        }

        public virtual void Dispose(bool bShouldRecycle)
        {
            // Unbinding fires OnRemoveContextCallback for the current actor.
            SetContext(null);
        }

        public void Clear()
        {
        }

        public virtual void Reset()
        {
        }

        protected virtual void OnRemoveContextCallback(ConcreteCharactor.DynamicCharactor context)
        {
        }

        protected virtual void OnSetContextCallback(ConcreteCharactor.DynamicCharactor context)
        {
        }

        protected DynamicCharactorState() { }
    }
}
