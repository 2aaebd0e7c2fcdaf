/*
 * Keeps a character stunned for an EBT_GIDDY buff effect, extending the time by the buff's stacked
 * layers. Enter requires the hold state and resets the timers. It sets abm to fMaxTime plus layers
 * times the per-layer time, may break off the current action, and subscribes to action-change
 * events and to changes of the hold state. SetParam can then shorten abm by the actor's invincible
 * property. Update ends the stun when abm runs out or the actor dies. Disabling unsubscribes both
 * listeners, relaxes any held rigidbody to rotation-only freezing, and asks AbnormalManager to
 * remove the action.
 */
using UnityEngine;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using xGameData.Charactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// 被眩晕动作
    /// </summary>
    class GriddyHeroAction : AbnormalActionBase
    {
        protected Rigidbody m_rigidBody;
        protected DynamicCharactor m_aCtor;
        protected AnimationState m_anim;
        /// <summary>
        /// Overlay count read by _GetBuffLayer; it keeps the last value read, and _ResetMove zeroes
        /// it so a fresh Enter starts from 0 layers.
        /// </summary>
        protected int m_BufforTaglayer;
        protected int m_buffid;
        /// <summary>
        /// Extra stun seconds per buff layer, taken from Value2, which is in milliseconds.
        /// </summary>
        protected float m_BuffLayerTime;
        /// <summary>
        ///     /构造
        /// </summary>
        public GriddyHeroAction() { }

        /// <summary>
        ///     设置行为的控制器
        /// </summary>
        public override void SetContext(DynamicCharactor context)
        {
            if (Context != null)
            {
            }
            base.SetContext(context);
            if (Context != null)
            {
            }
        }

        public override void Dispose()
        {
            m_rigidBody = null;
            m_aCtor = null;
            base.Dispose();
        }

        /// <summary>
        ///     更新
        /// </summary>
        public override EBehaviourState Update(float fElpaseTime)
        {
            if (Enable && Context != null)
            {
                // When a rigidbody is held, its velocity is cleared every frame so nothing pushes
                // the stunned actor.
                if (m_rigidBody != null)
                {
                    m_rigidBody.velocity = Vector3.zero;
                }
                abm -= fElpaseTime;
                // The stun also ends as soon as the actor dies, even with time left.
                if (_CheckFinished() || !Context.Alive.Value)
                {
                    Enable = false;
                    return EBehaviourState.Finished;
                }
                return EBehaviourState.Running;
            }
            return EBehaviourState.Break;
        }

        protected override bool Enable
        {
            get { return base.Enable; }
            set
            {
                base.Enable = value;
                if (!Enable)
                {
                    m_anim = null;
                    // This pairs with the two registrations in Enter, so every path that disables
                    // the action, including Exit and the hold-state listener, drops both
                    // listeners.
                    xGameUtility.TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionStateChanged);
                    if (null != m_rigidBody)
                    {
                        // Returns the rigidbody to rotation-only freezing after Enter and
                        // _ResetMove froze all axes.
                        m_rigidBody.constraints = RigidbodyConstraints.FreezeRotation;
                    }
                    if (Context != null)
                    {
                        Context.RemoveStateChangeListener(CharactorStateDefine.STATE_HOLD, _OnControllerChanged);
                    }
                    AbnormalManager.GetInstance().RequestDelAbnormal(Context, this);
                }
            }
        }

        public override bool Enter(LevelUtility.AddAbnormalArgs e)
        {
            if (!base.Enter(e))
            {
                return false;
            }
            bool bGiddyState = true;
            // GetState must assign its out parameter, so the stun is refused unless the actor is
            // already held.
            Context.GetState(CharactorStateDefine.STATE_HOLD, out bGiddyState);
            if (!bGiddyState)
            {
                return false;
            }
            var args = e;
            if (args == null)
            {
                return false;
            }
            if (args.buffEffect != SkillEffectDataDefine.EBuffEffectType.EBT_GIDDY)
            {
                return false;
            }
            if (!CharactorHelper.IsValid(Context))
            {
                return false;
            }

            // This must run before the buff fields are set, because it zeroes m_buffid,
            // m_BuffLayerTime and the stored layer count.
            _ResetMove();

            m_aCtor = Context;
            m_buffid = args.Value1;
            m_BuffLayerTime = args.Value2 / 1000.0f;
            // For example, fMaxTime 2 with Value2 500 gives 0.5 s per layer; with 3 layers abm is
            // 2 + 3 × 0.5 = 3.5.
            abm = args.fMaxTime + _GetBuffLayer(m_buffid) * m_BuffLayerTime;
            if (m_rigidBody != null)
            {
                m_rigidBody.constraints = RigidbodyConstraints.FreezeAll;
            }
            // An actor without a state machine (a PVP building: the server runs it) has no action to break off.
            if (Context.animation != null && Context.GetController<TCharactorFSMController<DynamicCharactor>>() != null)
            {
                // The interrupt check passes effect id 1. When it holds, the actor is asked to
                // switch to the normal stand action, its animation stops, and state 3022 and
                // invincibility are cleared.
                if (xGameUtility.TSingleton<AbnormalManager>.GetInstance().GetAbnormalSkillIsInterrupt(Context.staticData.RoleID, Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState, 1))
                {
                    LevelUtility.ChangeActionArgs changeActionEvetn = TEventArgs<LevelUtility.ChangeActionArgs>.AutoCreate();
                    changeActionEvetn.actionStatus = (int)EActionState.ACTION_NORAML_STAND;
                    xGameUtility.TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, changeActionEvetn);
                    Context.animation.Stop();
                    Context.SetState(3022, false);
                    Context.SetState(CharactorStateDefine.STATE_INVINCIBLE, false);
                }
            }
            // Both listeners are added only after every refusal check has passed, so a refused
            // stun registers nothing.
            xGameUtility.TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionStateChanged);
            Context.AddStateChangeListener(CharactorStateDefine.STATE_HOLD, _OnControllerChanged);
            Enable = true;
            return true;
        }

        public override void SetParam()
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }
            int fInvincible = 0;
            Context.DynamicData.GetValue(CharactorPropertyDefine.STATE_INVINCIBLE, out fInvincible);
            // The invincible property acts as a percentage cut: 30 turns 3.5 s into 2.45 s. A
            // value of 100 or more would leave zero or less, so the result is floored at 0.1 s.
            abm = Mathf.Max((100.0f - fInvincible) / 100.0f * abm, 0.1f);
        }
        public override void Exit()
        {
            base.Exit();
            // The disable is skipped when the stun already ended, so listeners are not removed and
            // removal is not requested a second time.
            if (Enable)
            {
                Enable = false;
            }
        }

        protected void _OnControllerChanged(bool bCur, bool bLast)
        {
            // Losing the hold state while the stun is active ends it at once; gaining it, or any
            // change after the stun has ended, is ignored.
            if (!bCur && Enable)
            {
                Enable = false;
            }
        }

        protected void _OnActionStateChanged(object sender, System.EventArgs e)
        {
            var actrl = sender as DynamicCharactor;
            // The event is level-wide, so events raised for any other actor are ignored.
            if (actrl == null || actrl != Context)
            {
                return;
            }
            var args = e as LevelUtility.ChangeActionArgs;
            if (args == null)
            {
                return;
            }
            // Whenever the state machine is not in the hold action, any action change stops the
            // animation and clears invincibility and state 3022.
            if (Context.animation != null && Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState != (int)EActionState.ACTION_NORAML_HOLD)
            {
                Context.animation.Stop();
                Context.SetState(CharactorStateDefine.STATE_INVINCIBLE, false);
                Context.SetState(3022, false);
            }
        }

        #region Helper
        private int _GetBuffLayer(int id)
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return 0;
            }
            // Looks up the actor's effects matching m_buffid and reads only the first entry's
            // Overlay.
            System.Collections.IEnumerator iter = xGameUtility.TSingleton<selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action.CharactorBuffActionMgr>.GetInstance().GetCharactorEffectByID(Context.InstanceID, m_buffid);
            if (iter == null)
            {
                return 0;
            }
            if (iter.MoveNext())
            {
                m_BufforTaglayer = (iter.Current as DynamicActorBuff).Overlay;
            }
            // With no entry, the previously stored count is returned, which is 0 after _ResetMove.
            return m_BufforTaglayer;
        }

        private void _ResetMove()
        {
            if (m_rigidBody != null)
            {
                m_rigidBody.velocity = Vector3.zero;
                m_rigidBody.constraints = RigidbodyConstraints.FreezeAll;
            }
            m_BufforTaglayer = 0;
            m_buffid = 0;
            m_BuffLayerTime = 0;
            abm = 0f;
        }

        private bool _CheckFinished()
        {
            if (abm > 0f)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
