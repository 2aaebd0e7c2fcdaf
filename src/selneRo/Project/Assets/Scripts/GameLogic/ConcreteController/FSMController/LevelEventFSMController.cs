/*
 * Character state machine driven by level events. Init subscribes to game pause and to the
 * machine's own state changes, which are rebroadcast as ELE_ACTOR_EVENT_CHANGE_ACTION. Attaching a
 * context adds listeners on the actor's Alive flag and the level's WinTeam. The public handlers
 * take sender/args events, drop those not aimed at this context by InstanceID, and map the rest
 * onto states through _ChangeState, forced or not depending on the source. Update moves eligible
 * actors into attack outside PVP, and CheckCanUseSkill tests a skill's target state without
 * changing state.
 */
using System.IO;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine;
using xGameUtility;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController
{
    public class LevelEventFSMControllerPool : TPoolClass<LevelEventFSMController>
    {
        /// <summary>
        /// With bInit false the instance gets no pause or state-change listeners; Dispose still
        /// tries to remove both.
        /// </summary>
        public static LevelEventFSMController AutoCreate(bool bInit)
        {
            LevelEventFSMController pController = TPoolClass<LevelEventFSMController>.AutoCreate();
            if (bInit)
            {
                pController.Init();
            }
            return pController;
        }
    }
    public class LevelEventFSMController : TCharactorFSMController<DynamicCharactor>
    {
        public LevelEventFSMController()
        {
            
        }

        public override void Save(BinaryWriter bw)
        {
            base.Save(bw);
        }

        /// <summary>
        /// Adds nothing beyond the base; a false from base.Load is passed straight through.
        /// </summary>
        public override bool Load(BinaryReader br)
        {
            if (!base.Load(br))
            {
                return false;
            }
            
            return true;
        }

        public void Init()
        {
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_GAME_PAUSE, _OnGamePause);
            AddStateChangeListener(_ActionChangeFun);
        }

        public override void Dispose(bool bShouldRecycle)
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_GAME_PAUSE, _OnGamePause);
            RemoveStateChangeListener(_ActionChangeFun);
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<LevelEventFSMController>.Recycle(this);
            }
        }

        public override int Update(float fElpaseTime)
        {
            // base.Update runs every frame before any check, so the early returns below only gate
            // the automatic switch to attack.
            base.Update(fElpaseTime);
            if (!Enable)
            {
                return 0;
            }
            // No automatic attack in PVP, for heroes whose AIType is not AI_1, or for important
            // monsters, statues and carts.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                return 0;
            if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO && Context.AIType != CharactorDataDefine.EACTORAITYPE.AI_1 )
            {
                return 0;
            }
            if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.IMPORTANTMONSTER || Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.STATUE || Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.CART)
            {
                return 0;
            }
            // Only a current state numbered below ACTION_ATTACK is replaced, and only when
            // ActorCanAttack allows it; Update returns 0 on every path.
            if (CurrentState < (int)EnumActorAction.ACTION_ATTACK && CharactorHelper.ActorCanAttack(Context))
            {
                if (_ChangeState((int)EnumActorAction.ACTION_ATTACK))
                {
                    return 0;
                }
            }
            return 0;
        }

        public bool CheckCanUseSkill(int skillID)
        {
            // With no current state any skill counts as usable, and the skill is not mapped at
            // all.
            if (CurState == null)
                return true;
            int state = _SelectSkillState(skillID);
            if (state < 0)
                return false;
            // The remaining checks run in order: the current state must allow the interruption,
            // the target state must exist, and its TryChange must agree. No state change happens
            // here.
            if (!CurState.CanInterrupt(state))
                return false;

            var statetar = Getstate(state);
            if (null == statetar)
            {
                return false;
            }

            return statetar.TryChange();

        }

        public override bool Enable
        {
            get
            {
                return base.Enable;
            }
            set
            {
                base.Enable = value;
                // Enabling compares the main hero's master ID with this actor's InstanceID, and
                // every actor that doesn't match is sent to idle; disabling changes no state.
                if (Enable && TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() != Context.InstanceID)
                {
                    _ChangeState((int)EnumActorAction.ACTION_IDLE);
                }
            }
        }

        protected override void _OnRemoveContext(DynamicCharactor context)
        {
            // Listeners come off before the base detach, so neither can fire for a context that is
            // no longer attached.
            context.Alive.RemoveListener(_OnAliveChanged);
            TSingleton<LevelInfoManager>.GetInstance().WinTeam.RemoveListener(_OnWinTeamChanged);
            base._OnRemoveContext(context);
        }

        protected override void _OnSetContext(DynamicCharactor context)
        {
            base._OnSetContext(context);
            context.Alive.AddListener(_OnAliveChanged);
            TSingleton<LevelInfoManager>.GetInstance().WinTeam.AddListener(_OnWinTeamChanged);
        }

        protected void _OnWinTeamChanged(int iCur, int iLast)
        {
            // Any change of WinTeam forces victory on this actor, whichever team the new value
            // names.
            _ChangeState((int)EnumActorAction.ACTION_VICTORY, true);
        }

        protected void _OnAliveChanged(bool bCur, bool bLast)
        {
            // Only revival (true) acts here; death is handled through _OnDeadEvent.
            if (bCur)
            {
                _ChangeState((int)EnumActorAction.ACTION_IDLE, true);
            }
        }
        public void _OnReqChangeState(object sender, System.EventArgs e)
        {
            if (!Enable)
            {
                return;
            }
            // Requests before the battle has started are dropped, unless BReset is set.
            if (!TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value && !TSingleton<CombatDataRemoteManager>.GetInstance().BReset)
            {
                return;
            }
            DynamicCharactor pActor = sender as DynamicCharactor;

            if (pActor == null || Context == null || Context.InstanceID != pActor.InstanceID)
            {
                return;
            }

            ChangeActionArgs args = e as ChangeActionArgs;

            if (args == null)
            {
                return;
            }
            if (!Context.Alive.Value)
            {
                return;
            }

            // Internal requests may only target ACTION_ATTACK or lower-numbered actions. In PVP,
            // internal requests for heroes other than the main hero are dropped as well.
            if (args.source == ChangeActionArgs.ChangeActionSource.INTERNAL_ACTION && args.actionStatus > (int)EnumActorAction.ACTION_ATTACK)
            {
                return;
            }
            if (args.source == ChangeActionArgs.ChangeActionSource.INTERNAL_ACTION && Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO && Context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() && TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                return;
            }
            bool bState = false;
            // State 3027 must read true, otherwise no request changes the action.
            Context.GetState(3027, out bState);
            if (!bState)
            {
                return;
            }
            int iIndex = args.actionStatus;
            // Any source other than INTERNAL_ACTION forces the change, so only internal requests
            // can be refused by the current state.
            bool bForce = (args.source != ChangeActionArgs.ChangeActionSource.INTERNAL_ACTION);
            _ChangeState(iIndex, bForce);
        }

        public void _OnDeadEvent(object sender, System.EventArgs e)
        {
            DynamicCharactor pActor = sender as DynamicCharactor;

            if (pActor == null || Context == null || Context.InstanceID != pActor.InstanceID)
            {
                return;
            }
            DeadEventArgs args = e as DeadEventArgs;

            if (args == null)
            {
                return;
            }

            if (args.iDeadActorID == Context.InstanceID)
            {
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                {
                    // In PVE, ELE_ACTOR_DEAD is raised only if the switch to the dead state
                    // succeeds.
                    if (_ChangeState((int)EnumActorAction.ACTION_DEAD, true))
                    {
                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_DEAD, Context, args);
                    }
                }
                else if (_ChangeState((int)EnumActorAction.ACTION_DEAD, true) || Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.IMPORTANTMONSTER || Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.STATUE || Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.TOWER)
                {
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_DEAD, Context, args);
                }
            }
        }

        public void _OnUseSkillEvent(object sender, System.EventArgs e)
        {
            DynamicCharactor pActor = sender as DynamicCharactor;

            if (pActor == null || Context == null || Context.InstanceID != pActor.InstanceID)
            {
                return;
            }

            UseSkillArgs args = e as UseSkillArgs;

            int iState = _SelectSkillState(args.SkilID);
            // Skill use goes through _ChangeState with force set and a further true argument.
            bool bSucc = _ChangeState(iState, true, true);
        }

        protected void _OnAddAbnormal(object sender, System.EventArgs e)
        {
            DynamicCharactor pActor = sender as DynamicCharactor;

            if (pActor == null || Context == null || Context.InstanceID != pActor.InstanceID)
            {
                return;
            }

            // Not forced, so the current state may refuse the switch to the abnormal action.
            _ChangeState((int)EnumActorAction.ACTION_UNNORMAL);
        }

        protected void _OnGamePause(object sender, System.EventArgs e)
        {
        
        }

        public int _SelectSkillState(int iSkillID)
        {
            Actor.HeroSkillModel model = Context.GetSkillModelBySkillID(iSkillID);
            if (model == null)
            {
                // A skill with no model on this actor maps to ACTION_NULLSKILL.
                return (int)EnumActorAction.ACTION_NULLSKILL;
            }
            // Skill states follow ACTION_STR_SKILL0 in model order; for example, model.index 2
            // gives ACTION_STR_SKILL0 + 2.
            return (int)EnumActorAction.ACTION_STR_SKILL0 + model.index;
        }

        protected void _ActionChangeFun(int Index)
        {
            // Every state change is rebroadcast with Context as sender and the new state index as
            // actionStatus.
            ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
            args.actionStatus = Index;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, Context, args);
        }

    }
}
