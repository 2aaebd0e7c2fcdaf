/*
 * Pools and runs the state machine controller for a DynamicCharactor, choosing between idle and
 * attack on each tick from the current enemy and the attack range. Init must be called to hook the
 * listener that republishes every state change as a level event; the pool calls it when bInit is
 * true. Dispose unhooks that listener before the base teardown and optionally returns the object
 * to the pool. Enabling the controller always starts from IDLE.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using System.IO;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController
{
    public class CharactorFSMControllerPool:TPoolClass<CharactorFSMController>
    {
        public static CharactorFSMController AutoCreate(bool bInit)
        {
            CharactorFSMController t=CharactorFSMControllerPool.AutoCreate();
            if(bInit)
            {
                t.Init();
            }
            return t;
        }
    }

    public class CharactorFSMController : TCharactorFSMController<DynamicCharactor>,IClear
    {
        public void Init()
        {
            AddStateChangeListener(_ActionChangeFun);
        }

        public override void Save(BinaryWriter bw)
        {
            base.Save(bw);
        }
        public override bool Load(BinaryReader br)
        {
            // Returns whatever the base load reports; nothing extra is read.
            if(!base.Load(br))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the base update first, then sets the state on every tick: IDLE when there is no
        /// enemy or the enemy is out of range, ATTACK otherwise. Always returns 0.
        /// </summary>
        public override int Update(float fElpaseTime)
        {
            if (Context == null)
            {
                return 0;
            }
            base.Update(fElpaseTime);

            // 当没有攻击目标时候 切换到空闲状态
            // 距离大于目标的时候切换到空闲状态
            if (Context.CurrentEnemy == null)
            {
                _ChangeState((int)CharactorFSMDeclaration.stateDefine.IDLE, false,false);
                return 0;
            }

            // The distance takes both characters' collider radii into account. Example: with
            // attack range 5, a measured distance of 6 gives IDLE and 4 gives ATTACK.
            float dist = xGameUtility.Helper.xGameObjectUtility.DistanceWithBound(Context.transform.position, Context.colliderRaidus,
                Context.CurrentEnemy.transform.position,Context.CurrentEnemy.colliderRaidus);
           
            float maxattackRange = Context.GetCharactorAttackRange();
            if (dist > maxattackRange)
            {

                _ChangeState((int)CharactorFSMDeclaration.stateDefine.IDLE, false, false);
                return 0;
            }

            //切换到攻击状态
            _ChangeState((int)CharactorFSMDeclaration.stateDefine.ATTACK, false,false);
            return 0;
        }
        public override void Dispose(bool bShouldRecycle)
        {
            RemoveStateChangeListener(_ActionChangeFun);

            // The base teardown is told not to recycle, so recycling happens once, here, into this
            // class's own pool.
            base.Dispose(false);

            if (bShouldRecycle)
            {
                TPoolClass<CharactorFSMController>.Recycle(this);
            }
        }

        public override bool Enable
        {
            set
            {
                base.Enable = value;
                if (Enable)
                {
                    _ChangeState((int)CharactorFSMDeclaration.stateDefine.IDLE, false,false);
                }

            }
            get
            {
                return base.Enable;
            }
        }

        /// <summary>
        /// Index is the new state; it is sent as actionStatus of a CHANGE_ACTION event with Context
        /// as the sender.
        /// </summary>
        protected void _ActionChangeFun(Int32 Index)
        {

            ChangeActionArgs eventArg =TEventArgs<ChangeActionArgs>.AutoCreate();
            eventArg.actionStatus = Index;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, Context, eventArg);
        }
        protected void _OnAddAbnormal(object sender, EventArgs e)
        {
            DynamicCharactor context = sender as DynamicCharactor;
            // Reacts only to events whose sender is the same character instance as Context, then
            // forces the ABNORMAL state.
            if (context == null || Context == null || Context.InstanceID != context.InstanceID)
            {
                return;
            }
            _ChangeState((int)CharactorFSMDeclaration.stateDefine.ABNORMAL, false,false);
        }
    }
}
