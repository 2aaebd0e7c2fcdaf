/*
 * Death and respawn state for hero characters, taken from a pool through HeroDeadStatePool.
 * OnEnter may play a death effect and flag the character as reliving, then turns movement off; for
 * the main hero it also lowers the global volume and keeps the old value in m_orignVolum. While a
 * context is attached, the state listens for the global respawn event. _OnDeadTimeOut either
 * raises that event (PVE) or hides soldiers. _OnRepawnEvent filters it down to this state's own
 * character, which must be its own owner, and then _Respawn resets pose, position, state and
 * volume.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameData.Skill;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using xGameEngine.Audio;
using xGameEngine.FX;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class HeroDeadStatePool : TPoolClass<HeroDeadState>
    {
        /// <summary>
        /// Takes an instance from the pool and initialises it with the animation name before
        /// handing it out.
        /// </summary>
        public static HeroDeadState AutoCreate(string strAnimName)
        {
            HeroDeadState state = TPoolClass<HeroDeadState>.AutoCreate();
            state.Init(strAnimName);
            return state;
        }
    }

    public class HeroDeadState : CharactorDeadState
    {
        protected GameObject m_dymmyattack1GO = null;
       

        /// <summary>
        /// Global volume saved by OnEnter for the main hero only; _Respawn restores it only when it
        /// is above zero, e.g. 0.5 is lowered to 0.4 while dead and set back to 0.5 on respawn.
        /// </summary>
        private float m_orignVolum = 0;

        public override void Dispose(bool bShouldRecycle)
        {
            // Passes false so this class decides about recycling: its own field is cleared first
            // and the instance then goes back to the HeroDeadState pool.
            base.Dispose(false);
            m_dymmyattack1GO = null;
            if (bShouldRecycle)
            {
                TPoolClass<HeroDeadState>.Recycle(this);
            }
        }
        
        public override bool OnEnter()
        {
            // This effect and the IsReliving flag are applied before base.OnEnter is asked, so
            // they happen even when the base state refuses entry and false is returned.
            if (!_CheckDeadState(m_context))
            {
                FXParam param = TPoolClass<FXParam>.AutoCreate();
                param.targetTrans = m_context.transform;
                param.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                param.onAttachToParent = m_context.GetAttachSfxHandler();
                param.TargetType = (int)m_context.staticData.RoleType;
                param.teamId = m_context.TeamID;
                param.skinId = m_context.SkinID;
                param.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == m_context.OwnerID;
                float effect_se = 0;
                m_context.IsReliving = true;
                TSingleton<FXController>.GetInstance().PlayEffect(10014, param,out effect_se);
            }

            if(!base.OnEnter())
            {
                return false;
            }

            // Movement stays disabled for the whole time the character is dead.
            m_context.MoveControl.Value = false;

            // Only the main hero changes audio: team and enemy volumes are forced to full and the
            // global volume is scaled to 80% of its current value.
            if (m_context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                TSingleton<AudioController>.GetInstance().TeamVolume = 1f;
                TSingleton<AudioController>.GetInstance().EnemyVolume = 1f;
                m_orignVolum = TSingleton<AudioController>.GetInstance().GlobalVolume;
                TSingleton<AudioController>.GetInstance().GlobalVolume = m_orignVolum * 0.8f;
            }

            return true;
        }

        protected override void OnSetContextCallback(DynamicCharactor context)
        {
            // The listener is only registered for a non-null context, while removal below is
            // unconditional.
            if (context != null)
            {
                //死亡复活的事件
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnRepawnEvent);
            }
            base.OnSetContextCallback(context);
        }
        protected override void OnRemoveContextCallback(DynamicCharactor context)
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnRepawnEvent);
            base.OnRemoveContextCallback(context);
        }

        /// <summary>
        /// In PVE the respawn event is raised with this character as sender, and every
        /// HeroDeadState listener receives it and filters by InstanceID. Outside PVE only soldiers
        /// are hidden. In any mode, a character whose InstanceID differs from its OwnerID is handed
        /// back to DynamicCharactorMgr, so only owner characters reach _Respawn.
        /// </summary>
        protected override void _OnDeadTimeOut()
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACOTR_RESPAWN, m_context, null);
            }
            else if (m_context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.SOLDIER)
            {
                m_context.transform.gameObject.SetActive(false);
            }

            if (m_context.InstanceID != m_context.OwnerID)
            {
                DynamicCharactorMgr.GetInstance().RecycleCharactor(m_context);
            }
        }

        /// <summary>
        /// The event is global, so this runs in every attached HeroDeadState; it only proceeds when
        /// the sender is a DynamicCharactor with this state's InstanceID and that character is its
        /// own owner.
        /// </summary>
        protected void _OnRepawnEvent(object sender,EventArgs e)
        {
            DynamicCharactor context = sender as DynamicCharactor;
            if (this.m_context == null || context == null)
            {
                return;
            }

            if (this.m_context.InstanceID != context.InstanceID)
            {
                return;
            }

            if (m_context.InstanceID != m_context.OwnerID)
            {
                return;
            }

            _Respawn();
        }


        protected void _Respawn()
        {
            // Only the foot dummy is null-checked; its presence gates enabling all three dummy
            // objects.
            if (m_dummyfootGO != null)
            {
                m_dummyfootGO.SetActive(true);
                m_dummyheadGO.SetActive(true);
                m_dummymiddleGO.SetActive(true);
            }
            // Clearing the elapsed time and relive cooldown makes the next death start its timer
            // from zero.
            m_fElpaseTime = 0;
            m_context.ReliveCD.Value  = 0;
            // The rotation is reset to identity and then the character's initial Euler rotation is
            // applied, so the result does not depend on the facing at death.
            m_context.transform.rotation = Quaternion.identity;
            m_context.transform.Rotate(m_context.InitRotation);
            m_context.RotateMove(m_context.transform.rotation, true);

            // Both branches place the character at RespawnPos; the else branch also broadcasts the
            // new position and the current MoveControl value as a SetMoveTargetEvent under
            // ELE_ACTOR_RESPAWN_POS.
            if(m_context.IsReliving&&TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                m_context.transform.position = m_context.RespawnPos;
            }
            else
            {
                m_context.transform.position = m_context.RespawnPos;
                SetMoveTargetEvent setEvent = TEventArgs<SetMoveTargetEvent>.AutoCreate();
                setEvent.InstanceID = m_context.InstanceID;
                setEvent.EnableMove = m_context.MoveControl.Value;
                setEvent.pos = m_context.transform.position;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_RESPAWN_POS, m_context, setEvent);
            }

            // The logic position is validated only after the transform has been moved, and
            // IsReliving is cleared so the next death starts unflagged.
            m_context.ValidLogicPosition(m_context.transform.position,false);
            m_context.IsReliving = false;

            m_context.SetActorVisible(0);
            m_context.ShielD.Value.Reset();
            DynamicCharactorDataHelper.ResetStateGroup(m_context);
            // Alive is set only after visibility, shield and state group have been reset.
            m_context.Alive.Value = true;

            // The respawn effect is skipped in Explore map mode and needs _CheckDeadState to pass,
            // which is the opposite condition from the effect played in OnEnter.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != selneRo.Project.Assets.Scripts.DataManager.Combat.CombatMapMode.Explore)
            {
                if (_CheckDeadState(m_context))
                {
                    FXParam param = TPoolClass<FXParam>.AutoCreate();
                    param.targetTrans = m_context.transform;
                    param.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                    param.onAttachToParent = m_context.GetAttachSfxHandler();
                    param.TargetType = (int)m_context.staticData.RoleType;
                    param.teamId = m_context.TeamID;
                    param.skinId = m_context.SkinID;
                    param.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == m_context.OwnerID;
                    float effect_se = 0;
                    TSingleton<FXController>.GetInstance().PlayEffect(10013, param, out effect_se);
                }
            }

            // Restores the volume saved in OnEnter; a value of zero means nothing was saved, so
            // the volume is left as it is.
            if (m_context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() && m_orignVolum > 0)
            {
                TSingleton<AudioController>.GetInstance().GlobalVolume = m_orignVolum;
            }
        }
    }
}
