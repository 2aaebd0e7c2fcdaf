/*
 * Pooled state that runs one hero skill, chosen by its index when the state is created. When a
 * context is attached, it resolves the skill model and the character's ReleaseSkillController,
 * subscribes to the model's IsRunning flag and makes sure a SkillBehaviourController component
 * exists. TryChange gates entry. OnEnter plays sound and looping release effects, announces
 * success, sets input control from the model's Moveable flag and starts the skill on the
 * controller. Update keeps input in line with interruptibility. When IsRunning drops to false
 * during the state, _OnSkillModelRunningChanged marks the skill interruptible and requests an
 * attack or idle action; OnExit removes effects, force-ends the skill and raises the end event.
 */
using System.Collections.Generic;
using System.IO;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.Skill;
using xGameEngine.Audio;
using xGameEngine.FX;
using xGameUtility;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    class HeroSkillStatePool : TPoolClass<HeroSkillState>
    {
        public static HeroSkillState AutoCreate(int iSkillIndex)
        {
            HeroSkillState state = TPoolClass<HeroSkillState>.AutoCreate();
            state.SetParam(iSkillIndex);
            return state;
        }
    }

    class HeroSkillState : DynamicCharactorState
    {
        /// <summary>
        /// Stays -1 until SetParam runs; OnSetContextCallback looks up m_skillModel by this index,
        /// so it must be set before a context is attached.
        /// </summary>
        protected int m_iSkillIndex = -1;
        protected SkillParam m_param;
        protected selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.HeroSkillModel m_skillModel;
        /// <summary>
        /// True from OnEnter until OnExit; _OnSkillModelRunningChanged compares IsRunning changes
        /// against it.
        /// </summary>
        protected bool m_bRunning = false;

        /// <summary>
        /// Time.time when OnEnter ran; Update measures the skill's elapsed time from it.
        /// </summary>
        protected float m_SkillStartTime = 0.0f;

        protected ReleaseSkillController m_skillController;
        /// <summary>
        /// FX actors returned by the release effects of OnEnter, removed again by _ResetLoopEffect
        /// on exit and on dispose.
        /// </summary>
        protected List<FXActor> m_listLoopEffect = new List<FXActor>();

        // Network
        public override void Save(BinaryWriter bw)
        {

        }
        public override void Load(BinaryReader br)
        {

        }

        /// <summary>
        /// Looping effects are removed and all skill references cleared before recycling, so a
        /// pooled instance starts without leftovers.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            _ResetLoopEffect();
            m_iSkillIndex = -1;
            m_param = null;
            m_skillModel = null;
            m_bRunning = false;
            m_skillController = null;
            if (bShouldRecycle)
            {
                TPoolClass<HeroSkillState>.Recycle(this);
            }
        }
        public void SetParam(int skillIndex)
        {            
            m_iSkillIndex = skillIndex;
        }

        /// <summary>
        /// Entry requires a resolved skill model with both LevelModel and Model, a living
        /// character, and state 3008 both readable and true.
        /// </summary>
        public override bool TryChange()
        {
            if (m_skillModel == null)
            {
                return false;
            }
            if (m_skillModel.LevelModel == null || m_skillModel.Model == null)
            {
                return false;
            }

            if (!m_context.Alive.Value)
            {
                return false;
            }

            //技能开关
            bool canUseSkill = true;
            // If the state cannot be read at all, entry is refused the same way as when the switch
            // is off.
            if (!m_context.GetState(3008, out canUseSkill))
            {
                return false;
            }

            if (!canUseSkill)
            {
                //技能开关关闭
                return false;
            }

            return true;
        }

        /// <summary>
        /// Any target index above 9 returns true through one of the first two checks, e.g. 35 or
        /// 12; for 9 or lower, e.g. 5, the skill model's CanInterrupt flag decides.
        /// </summary>
        public override bool CanInterrupt(int iTargetIndex)
        {
            if (iTargetIndex > 0 && (iTargetIndex > 30))
            {
                return true;
            }

            if (iTargetIndex > 9)
            {
                return true;
            }

            return m_skillModel.CanInterrupt;
        }

        /// <summary>
        /// Unlike CanInterrupt, the target index is ignored here.
        /// </summary>
        public override bool CanForceInterrupt(int iTargetIndex)
        {
            return m_skillModel.CanInterrupt;
        }

        public override bool OnEnter()
        {
            if (m_skillModel == null)
            {
                return false;
            }
            m_bRunning = true;
            // A Sound value of 0 means no sound is played.
            if (m_skillModel.Model.Sound != 0)
            {
                TSingleton<AudioController>.GetInstance().PlayAudio(m_skillModel.Model.Sound);
            }

            int ActorForce = TSingleton<LevelInfoManager>.GetInstance().CurrentTeamID;

            if (m_skillModel.Model.ReleaseEffect.Count > 0 && m_context != null)
            {
                for (int i = 0; i < m_skillModel.Model.ReleaseEffect.Count; i++)
                {
                    FXParam param = TPoolClass<FXParam>.AutoCreate();
                    param.targetTrans = m_context.transform;
                    param.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                    param.onAttachToParent = m_context.GetAttachSfxHandler();
                    param.TargetType = (int)m_context.staticData.RoleType;
                    param.teamId = m_context.TeamID;
                    param.skinId = m_context.SkinID;
                    param.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == m_context.OwnerID;
                    // For skill index 4, when the character has a valid CurrentTransmits, the
                    // effect attaches to that object's transform and the attach handler is
                    // dropped.
                    if (m_skillModel.index == 4 && CharactorHelper.IsValid(m_context.CurrentTransmits))
                    {
                        param.targetTrans = m_context.CurrentTransmits.transform;
                        param.onAttachToParent = null;
                    }
                    float effect_se = 1f;
                    int nID = m_skillModel.Model.ReleaseEffect[i] ;
                    // Effect 10023 is swapped for 10027 when the character's team is not friendly
                    // to the current team.
                    if ((m_skillModel.Model.ReleaseEffect[i] == 10023) && (!LevelInfoManager.IsFriend(m_context.TeamID, TSingleton<LevelInfoManager>.GetInstance().CurrentTeamID)))
                        nID = 10027;
					FXActor resActor = TSingleton<FXController>.GetInstance().PlayEffect(nID, param, out effect_se);

                    // Each returned actor is stored so _ResetLoopEffect can remove it later.
                    m_listLoopEffect.Add(resActor);
                }
            }

            UseSkillSuccessArgs SkillEvent = TEventArgs<UseSkillSuccessArgs>.AutoCreate();
            SkillEvent.SkillID = m_skillModel.ID;
            SkillEvent.SkillIndex = m_iSkillIndex;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, m_context, SkillEvent);

            if (m_skillModel.Model.OprationType == xGameData.Skill.SkillModelDefine.ESkillOperationType.FORCE_FACETO && m_context.CurrentEnemy != null)
            {
                m_context.RotateToPosistion(m_context.CurrentEnemy.transform.position);
            }
            // m_bRunning is already true here, so if the IsRunning listener fires it sees bCur
            // equal to m_bRunning and returns without action.
            m_skillModel.IsRunning.Value = true;

            // The skill stays non-interruptible until _OnSkillModelRunningChanged reports
            // completion; input follows the model's Moveable flag and rotation is blocked.
            m_skillModel.CanInterrupt = false;
            InputControllEvent inputEvent = TEventArgs<InputControllEvent>.AutoCreate();
            inputEvent.Enable = m_skillModel.Model.Moveable;
            inputEvent.RotateEnable = false;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_context, inputEvent);

            m_SkillStartTime = Time.time;

            if (m_skillController != null)
            {
                if (!m_skillController.StartSkill(m_iSkillIndex))
                {
                    return true;
                }

                return true;
            }

            return true;
        }

        public override bool OnExit()
        {
            m_param = null;
            _ResetLoopEffect();
            if (m_skillController != null)
            {
                m_skillController.ForceEndSkill(m_iSkillIndex);
            }

            // The end event is skipped only for a CLIENTAI character whose m_bRunning is already
            // false; in every other case it is raised.
            if (m_context.AIType == CharactorDataDefine.EACTORAITYPE.CLIENTAI && !m_bRunning)
            {
                // 当技能自己终止时（不是被Override），不发
            }
            else
            {
                UseSkillSuccessArgs SkillEvent = TEventArgs<UseSkillSuccessArgs>.AutoCreate();
                SkillEvent.SkillID = m_skillModel.ID;
                SkillEvent.SkillIndex = m_iSkillIndex;
                m_skillModel.CanInterrupt = false;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_END, m_context, SkillEvent);
            }

            m_bRunning = false;
            // m_bRunning is cleared first, so setting IsRunning false here makes the listener see
            // equal values and return without requesting a new action.
            m_skillModel.IsRunning.Value = false;
            return true;
        }

        public override int Update(float fElapseTime)
        {
            // Once interruptible, input is re-enabled if it is off. Before that, input is pushed
            // back to the model's Moveable value whenever MoveControl drifts from it.
            if (m_skillModel.CanInterrupt)
            {
                if (!m_context.MoveControl.Value)
                {
                    InputControllEvent inputEvent = TEventArgs<InputControllEvent>.AutoCreate();
                    inputEvent.Enable = true;
                    inputEvent.RotateEnable = false;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_context, inputEvent);
                }
            }
            else
            {
                if (m_context.MoveControl.Value != m_skillModel.Model.Moveable)
                {
                    InputControllEvent inputEvent = TEventArgs<InputControllEvent>.AutoCreate();
                    inputEvent.Enable = m_skillModel.Model.Moveable;
                    inputEvent.RotateEnable = false;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_context, inputEvent);
                }
            }

            // Clears the running flag when the controller reports a different positive skill id
            // and this skill has outlived its release time by more than 0.2 s. For example, with
            // TotalReleaseTime 1.5 and a start at 10.0, this happens after 11.7. The change then
            // reaches _OnSkillModelRunningChanged.
            if (m_skillController != null && m_skillController.GetCurSkillModel() > 0 && m_skillController.GetCurSkillModel() != m_skillModel.ID && m_skillModel.IsRunning.Value && (m_skillModel.TotalReleaseTime + 0.2f < (Time.time - m_SkillStartTime)))
            {
                m_skillModel.IsRunning.Value = false;
            }

            return 0;
        }
        public override void FixedUpdate(float fElapseTime)
        {
        }

        /// <summary>
        /// The base runs first; if no skill model exists for the index, the controller and
        /// component setup below are skipped.
        /// </summary>
        protected override void OnSetContextCallback(DynamicCharactor context)
        {
            base.OnSetContextCallback(context);
            if (context != null)
            {
                m_skillModel = context.GetSkillModelByIndex(m_iSkillIndex);
                if (m_skillModel == null)
                {
                    return;
                }
                m_skillModel.IsRunning.AddListener(_OnSkillModelRunningChanged);

                m_skillController = context.SkillController;

                // The controller's Context is only filled when empty, so an existing binding is
                // kept.
                if (m_skillController != null && m_skillController.Context == null)
                {
                    m_skillController.Context = context;
                }
                // A SkillBehaviourController is added through the character's game object only
                // when none is found, and it is given this context.
                SkillBehaviourController controller = context.GetGameObjectCompoent<SkillBehaviourController>();
                if(null == controller)
                {
                    context.ImplGameObjectFunction( (gameObject) =>
                        {
                            controller = gameObject.AddComponent<SkillBehaviourController>();
                            if(controller != null){
                                controller.Context = context;
                            }
                        }
                     );
                }

            }
        }
        /// <summary>
        /// The listener is removed and the model cleared so a pooled instance holds no reference to
        /// the previous character.
        /// </summary>
        protected override void OnRemoveContextCallback(DynamicCharactor context)
        {
            if (m_skillModel != null)
            {
                m_skillModel.IsRunning.RemoveListener(_OnSkillModelRunningChanged);
                m_skillModel = null;
            }
            m_skillController = null;
            base.OnRemoveContextCallback(context);
        }

        /// <summary>
        /// Acts only when IsRunning changes to false while m_bRunning is still true and the
        /// character has no abnormal state; every other change returns early.
        /// </summary>
        protected void _OnSkillModelRunningChanged(bool bCur, bool bLast)
        {
            if (bCur == m_bRunning)
            {
                return;
            }
            if (bCur)
            {
                return;
            }
            if (TSingleton<AbnormalManager>.GetInstance().HaveAbnormal(m_context.InstanceID))
            {
                return;
            }
            //施放完
            m_skillModel.CanInterrupt = true;
            ActorActionStatus nActionStatus = ActorActionStatus.AS_IDLE;

            // Attack is requested only when the character can attack, VisibleMask is 0 and the
            // skill model asks to change to attack; otherwise idle.
            if (CharactorHelper.ActorCanAttack(m_context)
                && m_context.VisibleMask == 0
                && m_skillModel.Model != null && m_skillModel.Model.IsChangeAttack)
            {
                nActionStatus = ActorActionStatus.AS_ATTACK;
            }
            else
            {
                nActionStatus = ActorActionStatus.AS_IDLE;
            }

            ChangeActionArgs ChangeAction = TEventArgs<ChangeActionArgs>.AutoCreate();
            ChangeAction.actionStatus = (int)nActionStatus;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, ChangeAction);
        }

        /// <summary>
        /// Calling this again with an empty list does nothing.
        /// </summary>
        protected void _ResetLoopEffect()
        {
            for (int i = 0; i < m_listLoopEffect.Count; i++)
            {
                TSingleton<FXController>.GetInstance().RemoveLoopEffect(m_listLoopEffect[i]);
            }
            m_listLoopEffect.Clear();
        }
    }
}
