/*
 * Provides a state-machine controller for actors whose states are driven from outside. A pool
 * class hands out instances and can optionally call Init on them. The controller applies change
 * requests and death notices through the shared base FSM but rejects requests from the actor's own
 * AI. Setting a context hooks the actor's alive flag and the level's WinTeam value: coming back to
 * life forces START, and any change of winning team forces STAT_OVER. Its FSM ticks only while the
 * actor is not ignoring think, or while it sits in DEAD.
 */
using System;
using System.IO;

using xGameUtility;
using xGameData;
using static xGameData.Charactor.CharactorDataDefine;

using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;


namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController
{
    public class NetEventFSMControllerPool : TPoolClass<NetEventFSMController>
    {
        /// <summary>
        /// The new keyword hides the base AutoCreate. It takes an instance from the pool and, when
        /// bInit is true, also calls Init, whose body is empty.
        /// </summary>
        public new static NetEventFSMController AutoCreate(bool bInit)
        {
            var c = TPoolClass<NetEventFSMController>.AutoCreate();
            if (bInit)
                c.Init();
            return c;
        }

    }

    public class NetEventFSMController : TCharactorFSMController<DynamicCharactor>
    {
        public NetEventFSMController()
        { }

        #region override function
        public override void Save(BinaryWriter bw)
        {
            base.Save(bw);
        }

        public override bool Load(BinaryReader br)
        {
            if (!base.Load(br))
                return false;

            return true;
        }


        public void Init()
        {
        }

        /// <summary>
        /// The base is passed false so that this override does the recycling into the pool, and
        /// only when bShouldRecycle is set.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if(bShouldRecycle)
                TPoolClass<NetEventFSMController>.Recycle(this);
        }

        public override int Update(float fElpaseTime)
        {
            if (Context == null)
                return 0;

            // ignoreThink freezes the FSM in every state except DEAD, so a dead actor keeps
            // running its death state.
            if (!Context.ignoreThink || CurrentState == GAMESTATE_NEARACTORFSM.DEAD)
            { 
                base.Update(fElpaseTime);
            }

            return 0;
        }

        public override int FixedUpdate(float fElpaseTime)
        {
            if (Context == null)
                return 0;

            // This is the same gate as Update, applied to the fixed-step tick.
            if (!Context.ignoreThink || CurrentState == GAMESTATE_NEARACTORFSM.DEAD)
            {
                base.FixedUpdate(fElpaseTime);
            }

            return 0;
        }

        #endregion

        #region 重载
        protected override void _OnSetContext(DynamicCharactor context)
        {
            base._OnSetContext(context);
            context.Alive.AddListener(_OnAliveChanged);
            TSingleton<LevelInfoManager>.GetInstance().WinTeam.AddListener(_OnWinTeamChanged);
        }

        /// <summary>
        /// Fires on any change of the value, whichever team won, and forces STAT_OVER.
        /// </summary>
        protected void _OnWinTeamChanged(int iCur,int iLast)
        {
            _ChangeState(GAMESTATE_NEARACTORFSM.STAT_OVER, true);
        }

        protected void _OnAliveChanged(bool bCur,bool bLast)
        {
            if (bCur)
            {
                _ChangeState(GAMESTATE_NEARACTORFSM.START, true);
            }
        }

        /// <summary>
        /// Both listeners, including the one on the level-wide WinTeam singleton, must be removed
        /// here. Otherwise a controller returned to the pool would keep reacting to the old actor
        /// and level.
        /// </summary>
        protected override void _OnRemoveContext(DynamicCharactor context)
        {
            context.Alive.RemoveListener(_OnAliveChanged);
            TSingleton<LevelInfoManager>.GetInstance().WinTeam.RemoveListener(_OnWinTeamChanged);
            base._OnRemoveContext(context);
        }
        #endregion

        #region 网络事件处理
        /// <summary>
        /// Both the sender and the dead actor ID must match this context. ELE_ACTOR_DEAD is raised
        /// only when the forced change to DEAD is accepted.
        /// </summary>
        public void _OnDeadEvent(object sender, EventArgs e)
        {
            var act = sender as DynamicCharactor;
            if (act == null || Context == null || Context.InstanceID != act.InstanceID)
                return;

            var param = e as DeadEventArgs;
            if (param == null)
                return;

            if (param.iDeadActorID == Context.InstanceID)
            {
                if (this._ChangeState(GAMESTATE_NEARACTORFSM.DEAD, true))
                {
                    // 广播角色模型死亡
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_DEAD, Context, param);
                }
            }

        }

        /// <summary>
        /// Applies every change that passes the filters with force, because requests from the
        /// actor's own AI are rejected.
        /// </summary>
        public void _OnReqChangeState(object sender, EventArgs e)
        {
            if (!this.Enable)
                return;

            //在竞技场战斗开始前 网络战斗不允许任何状态修改
            if (!TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value && !TSingleton<selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager>.GetInstance().BReset)
                return;

            var act = sender as DynamicCharactor;
            if (act == null || Context == null || Context.InstanceID != act.InstanceID)
                return;

            var param = e as ChangeActionArgs;
            if (param == null)
                return;

            if (!Context.Alive.Value)
            {
                return;
            }

            // 网络逻辑层,不能通过行为逻辑改变状态
            if (param.source == ChangeActionArgs.ActionChangeSource.BYSELFAICONTROLLED)
                return;

            this._ChangeState(param.actionStatus, true);
        }

        /// <summary>
        /// Only re-raises the change as a local event; it sends nothing to the server.
        /// </summary>
        protected void _ActionChangeFun(int Index)
        {
            var info = TEventArgs<ChangeActionArgs>.AutoCreate();
            info.actionStatus = Index;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, Context, info);

        }
        #endregion

    }
}
