/*
 * Death state for tower-type actors, which can come back to life in PVE. On entry, an actor with a
 * legacy Animation component plays a death sound, and a non-statue also crossfades to a battlehit
 * clip chosen from its clip count. A statue instead plays effect 10010 on itself. While attached
 * to a context, the state listens to the global respawn event and filters it by InstanceID. In
 * PVE, the dead-time timeout raises that event for its own actor, which leads to _Respawn
 * restoring the alive flags and requesting action 0.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine;
using xGameEngine.Audio;
using xGameEngine.FX;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class TowerDeadStatePool : TPoolClass<TowerDeadState>
    {
        public static TowerDeadState AutoCreate(string strAnimName)
        {
            TowerDeadState pState = TPoolClass<TowerDeadState>.AutoCreate();
            pState.Init(strAnimName);
            return pState;
        }
    }
    public class TowerDeadState : CharactorDeadState
    {
        public TowerDeadState()
            : base()
        {
        }

        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<TowerDeadState>.Recycle(this);
            }
        }

        protected override void OnSetContextCallback(DynamicCharactor context)
        {
            if (context != null)
            {
                // The respawn listener is global, so every actor's respawn reaches it;
                // _OnRepawnEvent compares InstanceIDs to act only on its own context.
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnRepawnEvent);
            }
            base.OnSetContextCallback(context);
        }

        protected override void OnRemoveContextCallback(DynamicCharactor context)
        {
            // Removed without a null check, so detaching always drops the listener added at
            // attach.
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnRepawnEvent);
            base.OnRemoveContextCallback(context);
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
                return false;
            
            if (m_context.transform.animation != null)
            {
                int clipCount = m_context.transform.animation.GetClipCount();

                if (m_context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.STATUE)
                {
                    // The clip suffix is capped at 3. For example, 2 clips gives "battlehit_2" and
                    // 5 clips gives "battlehit_3".
                    if (clipCount < 3)
                    {
                        m_context.transform.animation.CrossFade("battlehit_" + clipCount);
                    }
                    else
                    {
                        m_context.transform.animation.CrossFade("battlehit_" + 3);
                    }
                }
                // Played whenever the legacy Animation component exists, statues included.
                TSingleton<AudioController>.GetInstance().PlayAudio(1108, m_context.audio);
            }
            if (m_context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.STATUE)
            {
                FXParam pFXParam = TPoolClass<FXParam>.AutoCreate();

                pFXParam.targetTrans = m_context.transform;
                pFXParam.audioSource = m_context.audio;
                pFXParam.iScale = m_context.staticData.EffectScale;
                pFXParam.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                pFXParam.onAttachToParent = m_context.GetAttachSfxHandler();
                // True when the main hero's master ID equals this actor's OwnerID.
                pFXParam.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == m_context.OwnerID;
                pFXParam.TargetType = (int)m_context.staticData.RoleType;
                pFXParam.teamId = m_context.TeamID;
                pFXParam.skinId = m_context.SkinID;
                float duration = 1.0f;
                FXActor fxActor = TSingleton<FXController>.GetInstance().PlayEffect(10010, pFXParam, out duration);
            }
            return true;
        }

        protected void _OnRepawnEvent(object sender, System.EventArgs e)
        {
            DynamicCharactor pActor = sender as DynamicCharactor;
            if (m_context == null || pActor == null)
            {
                return;
            }
            // Respawns of other actors are ignored; only an event whose sender has the same
            // InstanceID revives this one.
            if (m_context.InstanceID != pActor.InstanceID)
            {
                return;
            }
            _Respawn();
        }

        protected void _Respawn()
        {
            // Setting Alive notifies its listeners, such as
            // LevelEventFSMController._OnAliveChanged, which forces the idle action. The three
            // states, the elapsed time and ReliveCD are reset so a later death counts from zero.
            m_context.Alive.Value = true;
            m_context.SetState(3011, true);
            m_context.SetState(3007, true);
            m_context.SetState(3008, true);
            m_fElpaseTime = 0;
            m_context.ReliveCD.Value = 0;

            // Requests action 0 through the change-action request event, using the argument type
            // that LevelEventFSMController._OnReqChangeState reads.
            ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
            args.actionStatus = 0;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, args);
        }

        protected override void _OnDeadTimeOut()
        {
            // Only PVE respawns; in any other mode the timeout does nothing here and the actor
            // stays in this state.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACOTR_RESPAWN, m_context, null);
            }
        }
    }
}
