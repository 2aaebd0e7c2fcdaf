/*
 * Drives a locally controlled actor's state machine. Init subscribes to level events for
 * change-action requests, skill use, death and pause. Handlers ignore events whose sender is not
 * this controller's own context, matched by InstanceID, and turn the rest into _ChangeState calls
 * on the base controller. Every accepted transition reaches _ActionChangeFun through the base
 * listener chain, which re-raises the change locally and reports position and state to the server.
 * Setting a context hooks its alive flag and target changes. Dispose must undo what Init added
 * before the controller is recycled into its pool.
 */
using System;
using System.IO;

using xGameUtility;
using xGameData;
using static xGameData.Charactor.CharactorDataDefine;

using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;


namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController
{
    public class NearEventFSMController : TCharactorFSMController<DynamicCharactor>
    {
        public NearEventFSMController()
        { }

        #region override function
        public override void Save(BinaryWriter bw)
        {
        }

        /// <summary>
        /// Relies entirely on the base Load, which reads a state index and replays the transitions
        /// for it; a false from the base, after a read error, is passed straight on.
        /// </summary>
        public override bool Load(BinaryReader br)
        {
            if (!base.Load(br))
                return false;

            return true;
        }

        /// <summary>
        /// Handlers receive nothing until this runs after construction. Each AddEventListener here
        /// has a matching RemoveEventListener in Dispose, so any new subscription needs a removal
        /// added there too.
        /// </summary>
        public void Init()
        {
            // 角色请求改变状态
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, _OnReqChangeState);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USESKILL, _OnUseSkillEvent);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnDeadEvent);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_GAME_PAUSE, _OnGamePause);


            //角色状态改变时 通知服务器端
            AddStateChangeListener(_ActionChangeFun);
        }

        /// <summary>
        /// Unsubscribes first, then lets the base clear the listener chain and dispose the FSM. The
        /// base is passed false so that recycling into TPoolClass&lt;NearEventFSMController&gt;
        /// happens once, here, and only when bShouldRecycle is set.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            RemoveStateChangeListener(_ActionChangeFun);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, _OnReqChangeState);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USESKILL, _OnUseSkillEvent);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnDeadEvent);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_GAME_PAUSE, _OnGamePause);
            base.Dispose(false);
            if (bShouldRecycle)
                TPoolClass<NearEventFSMController>.Recycle(this);
        }

        /// <summary>
        /// base.Update ticks the FSM, and the base skips that tick itself when disabled. The checks
        /// after it only decide whether to nudge the actor into state 5, and every path returns 0.
        /// </summary>
        public override int Update(float fElpaseTime)
        {
            if (Context == null)
                return 0;

            base.Update(fElpaseTime);

            if (!this.Enable)
                return 0;

            // Heroes are nudged only while their AI type is AUTO; NPCs and obstacles are never
            // nudged.
            if (Context.staticData.RoleType == EACTORROLETYPE.HERO && Context.AIType != EACTORAITYPE.AUTO)
                return 0;

            if (Context.staticData.RoleType == EACTORROLETYPE.NPC || Context.staticData.RoleType == EACTORROLETYPE.OBSTACLE)
                return 0;

            // Example: at state 2, or at -1 when there is no current state, it tries an unforced
            // change to 5. If the FSM refuses, the same attempt repeats on the next frame.
            if (this.CurrentState < 5)
            {
                if (this._ChangeState(5, false))
                {
                    return 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// 检查下角色当前是否可以使用技能
        /// </summary>
        /// <param name="skillID"></param>
        /// <returns></returns>
        public bool CheckCanUseSkill(int skillID)
        {
            // With no current state every skill is allowed. Otherwise the skill's state index must
            // be non-negative, must be allowed to interrupt the current state, and its state must
            // exist and accept TryChange.
            if (CurState == null)
                return true;

            int ret = _SelectSkillState(skillID);

            //不能执行的技能
            if (ret < 0)
                return false;
            //不能打断当前状态的技能
            else if (!CurState.CanInterrupt(ret))
                return false;

            //是否可以执行下一个技能
            var statetar = Getstate(ret);
            return statetar != null && statetar.TryChange();
        }

        /// <summary>
        /// Any assignment that leaves the controller enabled, including re-enabling an enabled one,
        /// requests an unforced change to START. Disabling changes no state.
        /// </summary>
        public override bool Enable
        {
            set
            {
                base.Enable = value;

                if (this.Enable)
                {
                    _ChangeState(GAMESTATE_NEARACTORFSM.START, false);
                }
            }

            get
            {
                return base.Enable;
            }
        }
        #endregion

        #region override function
        /// <summary>
        /// The Context setter calls this for the old actor before the new one is stored. It removes
        /// exactly the two listeners that _OnSetContext added.
        /// </summary>
        protected override void _OnRemoveContext(DynamicCharactor context)
        {
            context.Alive.RemoveListener(_OnAliveChanged);
            context.RemovetargetChangeListener(_OnChangeTarget);
            base._OnRemoveContext(context);
        }

        protected override void _OnSetContext(DynamicCharactor context)
        {
            base._OnSetContext(context);

            context.Alive.AddListener(_OnAliveChanged);
            context.AddTargetChangeListener(_OnChangeTarget);
        }
        #endregion

        #region protected function
        /// <summary>
        /// Coming back to life forces START. Becoming dead changes nothing here; death is handled
        /// by _OnDeadEvent.
        /// </summary>
        protected void _OnAliveChanged(bool bCur, bool bLast)
        {
            if (bCur)
            {
                _ChangeState(GAMESTATE_NEARACTORFSM.START, true);
            }
        }

        /// <summary>
        /// A request is applied only when all of these hold: the controller is enabled, the battle
        /// has started, the sender is this context, the arguments are ChangeActionArgs, and the
        /// actor is alive.
        /// </summary>
        protected void _OnReqChangeState(object sender, EventArgs e)
        {
            if (!this.Enable)
                return;

            if (!TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value)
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

            // The actor's own AI may not request states above 5. Requests from any other source
            // are applied with force.
            if (param.source == ChangeActionArgs.ActionChangeSource.BYSELFAICONTROLLED && param.actionStatus > 5)
            {
                return;
            }

            this._ChangeState(param.actionStatus, param.source != ChangeActionArgs.ActionChangeSource.BYSELFAICONTROLLED);
        }

        /// <summary>
        /// ELE_ACTOR_DEAD is raised with the same arguments only when the forced move to DEAD is
        /// accepted, so it is not raised again while already dead.
        /// </summary>
        protected void _OnDeadEvent(object sender, EventArgs e)
        {
            var act = sender as DynamicCharactor;
            if (act == null || Context == null || Context.InstanceID != act.InstanceID)
                return;

            var param = e as DeadEventArgs;
            if (param == null)
                return;

            if(param.iDeadActorID == Context.InstanceID)
            {
                if (this._ChangeState(GAMESTATE_NEARACTORFSM.DEAD, true))
                {
                    // 广播角色模型死亡
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_DEAD, Context, param);
                }
            }

        }

        /// <summary>
        /// The change is forced and allowed even into the current state, so the same skill can
        /// restart. An unknown skill makes SKILL_INVALID the target.
        /// </summary>
        protected void _OnUseSkillEvent(object sender, EventArgs e)
        {
            var act = sender as DynamicCharactor;
            if (act == null || Context == null || Context.InstanceID != act.InstanceID)
                return;

            var param = e as UseSkillArgs;
            int iTargetState = _SelectSkillState(param.SkilID);

            bool ret = _ChangeState(iTargetState, true, true);
        }


        /// <summary>
        /// For this context's own sender it makes an unforced change to AI_BEHITED, which can fail
        /// if the current state refuses.
        /// </summary>
        protected void _OnAddAbnormal(object sender, EventArgs e)
        {
            var act = sender as DynamicCharactor;
            if (act == null || Context == null || Context.InstanceID != act.InstanceID)
                return;

            //打断当前状态进入受击
            _ChangeState(GAMESTATE_NEARACTORFSM.AI_BEHITED, false);
        }



        protected void _OnGamePause(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Skill states are numbered in a run starting at SKILL_START. For example, a skill model
        /// with index 2 maps to SKILL_START + 2. This needs a non-null Context.
        /// </summary>
        protected int _SelectSkillState(int iSkillID)
        {
            var skillModel = Context.GetSkillModelBySkillID(iSkillID);
            if(skillModel == null)
            {
                return GAMESTATE_NEARACTORFSM.SKILL_INVALID;
            }

            return GAMESTATE_NEARACTORFSM.SKILL_START + skillModel.index;
        }

        /// <summary>
        /// Index is the accepted target state. Protocol 76 carries the short instance ID, x, z and
        /// yaw. Protocol 117 carries the instance ID, the current enemy's ID (0 when there is none)
        /// and the new state.
        /// </summary>
        protected void _ActionChangeFun(int Index)
        {
            var info = TEventArgs<ChangeActionArgs>.AutoCreate();
            info.actionStatus = Index;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, Context, info);

            // 向服务器发送状态改变请求, 同当前移动同步一样, 状态改变时也要发送坐标, 服务器端并不发送坐标
            int iCurEnemyID = 0;
            if (Context.CurrentEnemy != null)
                iCurEnemyID = Context.CurrentEnemy.InstanceID;
            TSingleton<selneRo.Project.Assets.Scripts.RemoteScript.NetManager>.GetInstance().SendToServerCombatProtcol(76, new object[] { (short)Context.InstanceID, Context.transform.position.x, Context.transform.position.z, Context.transform.rotation.eulerAngles.y, (byte)0 }, Context.TeamID, (int)Context.AIType);
            TSingleton<selneRo.Project.Assets.Scripts.RemoteScript.NetManager>.GetInstance().SendToServerCombatProtcol(117, new object[] { Context.InstanceID, iCurEnemyID, info.actionStatus }, Context.TeamID, (int)Context.AIType);
        }

        /// <summary>
        /// Reports this actor's ID and the new target's ID through protocol 92, sending 0 when the
        /// target is cleared.
        /// </summary>
        void _OnChangeTarget(DynamicCharactor cur, DynamicCharactor last)
        {
            int iCurEnemyID = 0;
            if (cur != null)
                iCurEnemyID = cur.InstanceID;
            TSingleton<selneRo.Project.Assets.Scripts.RemoteScript.NetManager>.GetInstance().SendToServerCombatProtcol(92, new object[] { Context.InstanceID, iCurEnemyID }, Context.TeamID, (int)Context.AIType);
        }
        #endregion
    }
}
