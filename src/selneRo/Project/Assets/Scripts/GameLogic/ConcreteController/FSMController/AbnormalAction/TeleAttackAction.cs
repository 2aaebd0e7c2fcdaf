/*
 * Runs an abnormal state in which the actor flies from enemy to enemy and strikes each one once.
 * Enter needs a valid current enemy. It saves the actor's layer and two return points, reads hit
 * count, speed, search range and damage source from the args, makes the actor ignore physics and
 * gravity, and enables the action. Update steers toward the current target every frame and
 * requests damage when it arrives. It then searches for the next unhit enemy until enough targets
 * are hit or none is found. At that point it places the actor at a return point and reports
 * Finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using selneRo;
using xGameData;
using xGameData.SkillEffect;
using static xGameData.SkillEffect.SkillEffectDataDefine;
using xGameData.Charactor;
using xGameUtility;
using xGameUtility.Helper;
using xGameEngine;
using xGameEngine.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    internal class TeleAttackAction : AbnormalActionBase
    {
        /// <summary>
        /// Transform cached from the context in SetContext; Dispose clears it.
        /// </summary>
        protected Transform m_tran;
        //协议规定的属性
        protected Vector3 m_movespeed = Vector3.zero;        //移动速度
        protected float m_speed;        //速度
        /// <summary>
        /// Point the actor flies toward. It follows the chased target only while that target's
        /// bFresState is true, and it is also the centre of the search for the next target.
        /// </summary>
        private Vector3 m_targetpostion = Vector3.zero;    //目标位置
        /// <summary>
        /// Instance IDs struck in this run. The search filter skips them so no actor is hit twice,
        /// and their count against m_targetnum ends the run.
        /// </summary>
        protected List<int> m_targetIdList = new List<int>(); //已命中目标
        protected Vector3 m_startpostion = Vector3.zero; //起始位置
        /// <summary>
        /// Actor's own position at Enter. It is the landing point when the first target is still
        /// valid but its bFresState is false at the end.
        /// </summary>
        protected Vector3 m_startSelfpostion = Vector3.zero; //起始位置

        /// <summary>
        /// Target being chased now; null tells the next Update to search for one.
        /// </summary>
        private DynamicCharactor m_aCtor = null;
        /// <summary>
        /// First target, taken from CurrentEnemy at Enter. Its state decides where the actor lands
        /// when the run ends.
        /// </summary>
        private DynamicCharactor m_Target = null; //被击飞目标
        private List<DynamicCharactor> targeList = new List<DynamicCharactor>();//待选目标  

        protected int m_targetnum;    //连续特殊子弹伤害次数
        protected float m_Distance;    //飞行最大距离
        /// <summary>
        /// Layer the actor had before Enter switched it to Ignore_Physics; the Enable setter writes
        /// it back.
        /// </summary>
        protected int m_Layer;//主身layer层
        protected int m_iSourceId;  //伤害源：技能id
        public TeleAttackAction()
        {
        }

        public override void SetContext(DynamicCharactor context)
        {
            base.SetContext(context);

            if (null != Context)
            {
                m_tran = Context.transform;
            }
        }

        /// <summary>
        /// base.Exit runs first. If the action is still enabled, clearing Enable then does all the
        /// restoring and asks the AbnormalManager to remove the action.
        /// </summary>
        public override void Exit()
        {
            base.Exit();

            if (Enable)
            {
                Enable = false;
            }
        }

        public override void Dispose()
        {
            m_aCtor = null;
            m_tran = null;
            m_targetIdList.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Returns Finished when there is no context, the action is disabled or the context is
        /// invalid. Otherwise it returns Running until the end test below passes.
        /// </summary>
        public override EBehaviourState Update(float fElpaseTime)
        {
            if (null == Context)
            {
                return EBehaviourState.Finished;
            }

            if (Enable && CharactorHelper.IsValid(Context))
            {
                // Searches only when no valid target is held, so a target is kept until it is
                // struck or becomes invalid.
                if (!CharactorHelper.IsValid(m_aCtor))
                {
                    targeList.Clear();
                    DynamicCharactorMgr.GetInstance().GetActorByFilterFun(actor =>
                    {
                        if (!Skill.UseHeroSkillHelper.CheckAffectRoleType(actor.staticData.RoleType, 270))
                        {
                            return false;
                        }

                        if (actor.TeamID == Context.TeamID || !actor.Alive.Value || !Context.Alive.Value)
                        {
                            return false;
                        }

                        if (actor.VisibleMask != 0)
                        {
                            return false;
                        }

                        if (actor.DissappearFlag.Value == true)
                            return false;

                        // Range test around m_targetpostion rather than around the flying actor.
                        // It passes the candidate's collider radius for both bounds and m_Distance
                        // as the range.
                        if (!xGameObjectUtility.DistanceInScopeWithBound(m_targetpostion, (float)actor.colliderRaidus, actor.transform.position, (float)actor.colliderRaidus, m_Distance))
                        {
                            return false;
                        }

                        if (m_targetIdList.Contains(actor.InstanceID))
                        {
                            return false;
                        }

                        return true;
                    }, targeList);


                    if (targeList.Count > 0)
                    {
                        // Takes the first actor in the list filled by GetActorByFilterFun; the
                        // order comes from that manager.
                        m_aCtor = targeList[0];
                        targeList.Clear();
                    }

                }

                // Ends once the hit count reaches m_targetnum or no living target is held. With
                // m_targetnum at zero this is true on the first frame.
                if (this._CheckFinished() || null == m_aCtor || !m_aCtor.Alive.Value)
                {
                    // If the first target is still valid, the landing point is half a unit in
                    // front of it with its height clamped, or the actor's own start if that
                    // target's bFresState is false. Otherwise m_startpostion still holds the first
                    // target's position from Enter.
                    if (CharactorHelper.IsValid(m_Target))
                    {
                        if (m_Target.bFresState)
                            m_startpostion = _CheckCharactorPos(m_Target.transform.forward * 0.5f + m_Target.transform.position);
                        else
                            m_startpostion = m_startSelfpostion;
                    }
                    Context.transform.position = m_startpostion;
                    return EBehaviourState.Finished;
                }

                if (CharactorHelper.IsValid(m_aCtor) && CharactorHelper.IsValid(Context))
                {
                    if (m_aCtor.bFresState) //非死亡状态才改变其目标位置
                    {
                        m_targetpostion = m_aCtor.transform.position;
                    }

                    m_movespeed = _ComputeArrivalVelocity(m_speed, m_targetpostion, Context.transform.position);
                    // The target counts as reached when it is closer than this frame's step.
                    // Example: speed 10 and 0.1 s give a step of 1, so a target 0.8 away is struck
                    // this frame.
                    if (Vector3.Distance(Context.transform.position, m_targetpostion) < (m_movespeed * fElpaseTime).magnitude)
                    {
                        // The ID is recorded before the damage request, so the next search
                        // excludes this actor even if no damage is sent.
                        m_targetIdList.Add(m_aCtor.InstanceID);
                        _Cmpskill(m_aCtor);
                        m_aCtor = null;           //被击飞目标要为空	
                    }
                }
                else
                {
                    m_aCtor = null;           //被击飞目标要为空	
                }
                // The full step is still applied after a strike, using the velocity computed
                // toward the struck target.
                Context.transform.position += m_movespeed * fElpaseTime;
            }
            else
            {
                return EBehaviourState.Finished;
            }
            return EBehaviourState.Running;
        }

        /// <summary>
        /// Clamps the landing height: y above 0.3 is set to 0, and y at or below 0.3 is kept. So
        /// 1.2 becomes 0 and 0.2 stays.
        /// </summary>
        private Vector3 _CheckCharactorPos(Vector3 Pos)
        {
            if (Pos.y > 0.3f)
            {
                Pos.y = 0;
            }
            return Pos;
        }

        /// <summary>
        /// Sends a zero-damage skill damage request through CombatStrategy for the struck actor. If
        /// CheckShildByID returns false, nothing is sent.
        /// </summary>
        private void _Cmpskill(DynamicCharactor actor)
        {
            if (!TSingleton<SkillEffectInvoker>.GetInstance().CheckShildByID(Context, actor, 21102))
            {
                return;   //非无敌状态下才会伤害
            }
            DamageInfo Templeargs = TEventArgs<DamageInfo>.AutoCreate();
            Templeargs.eAttackerType = (int)Context.staticData.RoleType;
            Templeargs.iAttackID = Context.InstanceID;
            Templeargs.iAttackTeamID = Context.TeamID;
            Templeargs.eDefencerType = (int)actor.staticData.RoleType;
            Templeargs.eSourceType = EDamageSourceType.EDST_SKILL;
            Templeargs.iSourceSkillID = 21102;
            Templeargs.iSourceID = m_iSourceId;
            Templeargs.iDefencerTeamID = actor.TeamID;
            Templeargs.iDefencerID = actor.InstanceID;
            Templeargs.iDamage = 0;
            Templeargs.eSourceIDType = EDamageType.AP_DAMAGE;
            TSingleton<CombatStrategy>.GetInstance().RequestDamage(Templeargs);    //近身伤害,需要服务器队检测
        }


        /// <summary>
        /// Returns the offset to the target scaled to length speed. Example: target (3,0,4) from
        /// the origin at speed 10 gives (6,0,8); equal points give a zero vector.
        /// </summary>
        private Vector3 _ComputeArrivalVelocity(float speed, Vector3 target, Vector3 position)
        {
            Vector3 desired_velocity = target - position;
            desired_velocity = desired_velocity.normalized * speed;
            return desired_velocity;
        }


        /// <summary>
        /// Only setting false does work. It restores the saved layer, gravity and EVSB_UNSTOP. For
        /// the main hero it also releases the camera, resets the animation, requests an attack or
        /// idle action with server source and clears both targets. Last, it asks the
        /// AbnormalManager to remove this action.
        /// </summary>
        protected override bool Enable
        {
            get
            {
                return base.Enable;
            }
            set
            {
                base.Enable = value;
                if (!Enable)
                {
                    RemoveAbnormalArgs args = new RemoveAbnormalArgs();
                    args.instEffect = EInstEffectType.INST_EFFECT_TELEATTACK;

                    Context.ImplGameObjectFunction(gameObject =>
                    {
                        gameObject.layer = m_Layer;
                    }
                       );

                    Context.EnableGravity(true);
                    Context.SetState(EVENT_SUBTYPE.EVSB_UNSTOP, true);
                    if (Context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                    {
                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_STOPMOVE, Context, new StopCameraArgs { stop = false });

                        //体术idle
                        ActorActionStatus actionStatus = ActorActionStatus.AS_IDLE;
                        if (CharactorHelper.ActorCanAttack(Context))
                        {
                            actionStatus = ActorActionStatus.AS_ATTACK;
                        }
                        else
                        {
                            actionStatus = ActorActionStatus.AS_IDLE;
                        }
                        if (null != Context.animation)
                        {
                            Context.animation.ResetNull();           //清除动画状态机
                        }
                        ChangeActionArgs Templeargs = TEventArgs<ChangeActionArgs>.AutoCreate();
                        Templeargs.actionStatus = (int)actionStatus;
                        Templeargs.source = RequestSource.RS_SERVER;
                        TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, Templeargs);
                        m_Target = null;
                        m_aCtor = null;
                    }
                    TSingleton<AbnormalManager>.GetInstance().RequestDelAbnormal(Context, this);
                }
            }
        }

        /// <summary>
        /// Fails with no changes if base.Enter fails, the args are not a teleattack effect, or the
        /// context has no valid current enemy.
        /// </summary>
        public override bool Enter(AddAbnormalArgs e)
        {

            if (!base.Enter(e))
            {
                return false;
            }

            AddAbnormalArgs args = e as AddAbnormalArgs;

            if (null == args)
            {
                return false;
            }

            //判断是否是队自己有效类型的buffer
            if (args.instEffect != EInstEffectType.INST_EFFECT_TELEATTACK)
            {
                return false;
            }

            if (!CharactorHelper.IsValid(Context.CurrentEnemy))
            {
                return false;
            }

            // The reset runs before the fields below are filled, which clears the previous run's
            // hit list.
            _ResetMove();

            m_startSelfpostion = Context.transform.position;          //记录起始位置
            m_startpostion = Context.CurrentEnemy.transform.position;  //记录起始位置
            // Value1 is the number of distinct targets to strike before the run ends; Value2
            // becomes the damage source ID.
            m_targetnum = args.Value1;
            m_speed = args.Speed;
            m_Distance = args.MaxDistance;
            m_iSourceId = args.Value2;
            if (args.animName != string.Empty && Context.animation != null)
            {
                Context.animation.CrossFade(args.animName);
            }
            m_Target = Context.CurrentEnemy;
            m_aCtor = m_Target;       //记录被击飞的角色
            if (null != m_Target)
            {
                m_targetpostion = m_Target.transform.position;
            }
            // The layer is read before it is overwritten so the Enable setter can restore it.
            Context.ImplGameObjectFunction(gameObject =>
            {
                m_Layer = gameObject.layer;
            }
                    );

            //设置为透明
            Context.ImplGameObjectFunction(gameObject =>
            {
                gameObject.layer = LayerMask.NameToLayer("Ignore_Physics");
            }
                        );

            Context.EnableGravity(false);
            Context.SetState(EVENT_SUBTYPE.EVSB_UNSTOP, false);

            if (Context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_STOPMOVE, Context, new StopCameraArgs { stop = true });
            }
            Context.SetState(EVENT_SUBTYPE.EVSB_ACTION_CONTROL, true);
            Context.SetState(EVENT_SUBTYPE.EVSB_EFFECT_CONTROL, true);
            Context.SetState(EVENT_SUBTYPE.EVSB_MOVEMENT, true);
            // Enable is set last, and because it is set true the setter's cleanup branch does not
            // run during Enter.
            Enable = true;

            return true;
        }

        private void _ResetMove()
        {
            m_Distance = 0f;
            m_targetnum = 0;
            m_startpostion = Vector3.zero;       //记录起始位置
            m_startSelfpostion = Vector3.zero;
            m_speed = 0f;        //运行速度
            m_movespeed = Vector3.zero;
            m_targetIdList.Clear();
        }

        /// <summary>
        /// True once the hit list holds at least m_targetnum IDs. Example: m_targetnum 3 finishes
        /// after the third distinct strike.
        /// </summary>
        private bool _CheckFinished()
        {
            if (m_targetIdList.Count < m_targetnum)
                return false;
            return true;
        }
    }
}
