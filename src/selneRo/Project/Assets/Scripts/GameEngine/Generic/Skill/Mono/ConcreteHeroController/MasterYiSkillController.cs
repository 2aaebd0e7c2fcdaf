/*
 * Drives a dash skill that moves the caster from enemy to enemy, damaging each on contact, and
 * then lands it beside the first target. OnSkill_Hero_Event_Update_Begin records the caster and
 * first enemy, takes the caster off its collision layer, disables its gravity and starts the
 * _YiQUpdate coroutine. That coroutine picks each next enemy, steers the caster toward it every
 * frame and calls _Cmpskill on arrival. _OnUpdateEnd restores layer, gravity and state when the
 * dash ends, and m_bUpdateEnd is true only while a dash runs.
 */
using UnityEngine;
using System.Collections;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.Utility;
using Hero = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono.ConcreteHeroController
{
    public class MasterYiSkillController : MonoBehaviour
    {
        //寻找下一个敌人的速度
        public float m_speed;
        //一次释放的总人数
        public int m_targetnum;
        //寻找敌人的距离
        public float m_Distance;
        //读取第几个技能
        public int m_Skillindex;
        //技能效果来源ID
        private int m_iSourceId = 0;
        //释放技能的角色的层级
        protected int m_Layer;
        //选取的角色类型
        private int m_Targetmask;
        //技能释放是否结束
        private bool m_bUpdateEnd;
        //寻找下一个敌人的位置
        private Vector3 m_targetpostion = Vector3.zero;
        //释放技能的角色
        private DynamicCharactor m_curCharactor;
        //当前施法者移动方向
        protected Vector3 m_movespeed = Vector3.zero;
        //当前施法者的朝向
        private Vector3 m_targetForward = Vector3.zero;
        //增加了技能时间
        protected float m_fTotalTimer = 0.0f;
        //当前的终点
        private DynamicCharactor m_Target;
        //当前目标的敌人应该被击中的id
        protected List<int> m_targetIdList = new List<int>();
        //当前目标的碰撞体积
        private float m_targetColider;
        //结束时的落点位置
        protected Vector3 m_startpostion = Vector3.zero;
        //临时存储临时角色
        protected List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();
        //下一个敌人
        private DynamicCharactor m_aCtor = null;
        /// <summary>
        /// The component stays disabled until a dash begins, even when Awake copied an enabled
        /// flag, because Start runs after Awake.
        /// </summary>
        void Start()
        {
            enabled = false;
        }
        void OnDestroy()
        {
            StopAllCoroutines();
            m_curCharactor = null;
            m_bUpdateEnd = false;
        }

        /// <summary>
        /// Inverted view of m_bUpdateEnd: returns true when no dash is in progress.
        /// </summary>
        public bool MasterYiUpdateEnd()
        {
            return !m_bUpdateEnd;
        }

        public void OnSkill_Hero_Event_Update_Begin(DynamicCharactor actor)
        {
            m_curCharactor = actor;
            // Each early return here happens before any caster state is changed, so a dash that
            // cannot start leaves the caster's layer, gravity and this component untouched.
            if (!m_curCharactor.IsValid())
                return;
            else if (!m_curCharactor.CurrentEnemy.IsValid() || !m_curCharactor.CurrentEnemy.Alive.Value)
            {
                return;
            }
            //获取技能
            Hero.HeroSkillModel skill = m_curCharactor.GetSkillModelByIndex(m_Skillindex);
            if (null == skill || null == skill.LevelModel)
            {
                return;
            }
            // The source id of the skill's effect at index 0 is kept and sent as iSourceID in
            // every damage request of this dash.
            skill.LevelModel.GetSkillEffect(0, out m_iSourceId);
            //以当前敌人为第一个目标
            m_Target = m_curCharactor.CurrentEnemy;
            m_Targetmask = skill.Model.EnemyTagetMask;
			m_aCtor = m_Target;          
            m_targetpostion = m_Target.transform.position;
            m_targetColider = m_Target.colliderRaidus;
            m_targetForward = m_Target.transform.forward;
            // The original layer is saved before the switch to Ignore_Physics so that _OnUpdateEnd
            // can put it back.
            m_curCharactor.ImplGameObjectFunction((GameObject gameObject) =>
                {
                    m_Layer = gameObject.layer;
                }
            );
            //把角色的碰撞去掉
            m_curCharactor.ImplGameObjectFunction((GameObject gameObject) =>
            {
                gameObject.layer = LayerMask.NameToLayer("Ignore_Physics"); ;
            }
            );
            //去掉角色的重力
            m_curCharactor.EnableGravity(false);
            //改变角色的状态
            m_curCharactor.SetState(3019, false);
            //通知相机停止移动
            if (m_curCharactor.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID())
            {
                // For the main hero the camera is told to stop following; _OnUpdateEnd sends the
                // matching resume only if that hero is still alive.
                var args = new StopCameraArgs();
                args.stop = true;
                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_STOPMOVE, m_curCharactor, args);
            }
            m_bUpdateEnd = true;
            //启用组件
            enabled = true;
            //启动角色移动的逻辑
            StopCoroutine("_YiQUpdate");
            StartCoroutine("_YiQUpdate");
        }
        private void _OnUpdateEnd()
        {
            if (null == m_curCharactor)
            {
                return;
            }
            m_curCharactor.ImplGameObjectFunction((GameObject gameObject) =>
                {
                    gameObject.layer = m_Layer; 
                }
            );
            m_curCharactor.EnableGravity(true);
            m_curCharactor.SetState(3019, true);

            // The camera resume and action request are sent only for a living main hero; the next
            // action is attack when ActorCanAttack allows it, and idle otherwise.
            if (m_curCharactor.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID() && m_curCharactor.Alive.Value)
            {
                var args = new StopCameraArgs();
                args.stop = false;
                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_STOPMOVE, m_curCharactor, args);

                //动作状态
                ActorActionStatus status = ActorActionStatus.AS_IDLE;
                if (m_curCharactor.ActorCanAttack())
                {
                    status = ActorActionStatus.AS_ATTACK;
                }
                else
                {
                    status = ActorActionStatus.AS_IDLE;
                }
                ChangeActionArgs arg = TEventArgs<ChangeActionArgs>.AutoCreate();
                arg.actionStatus = (int)status;
                arg.source = RequestSource.RS_SERVER;
                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_curCharactor, arg);
            }
            m_curCharactor = null;
            m_bUpdateEnd = false;
            StopCoroutine("_YiQUpdate");
            enabled = false;
        
        }
        //技能位移
        private IEnumerator _YiQUpdate()
        {
            // A caster that is invalid or already dead ends the dash at once, which still restores
            // its layer and gravity.
            if (!m_curCharactor.IsValid() || !m_curCharactor.Alive.Value)
            {
                _OnUpdateEnd();
                yield break;
            }
            // Hit ids start empty for each dash; they keep an enemy from being chosen twice and
            // count toward m_targetnum.
            m_targetIdList.Clear();
            while (m_bUpdateEnd)
            {
                // A search runs only when no enemy is pending, which is the case after each hit
                // because m_aCtor is cleared on arrival.
                if (null == m_aCtor)
                {
                    m_listTmp.Clear();
                    // A candidate must match the skill's target mask, be on another team, be alive
                    // and visible (VisibleMask 0), lie within m_Distance of the first target's
                    // captured position, and not have been hit yet. The first match in the list is
                    // taken.
                    DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor) =>
                    {
                        //选取的角色不符合条件
                        if (!UseHeroSkillHelper.CheckAffectRoleType(actor.staticData.RoleType, m_Targetmask))
                        {
                            return false;
                        }
                        //判断是否是敌人以及是否存活
                        if (actor.TeamID == m_curCharactor.TeamID || !actor.Alive.Value || !m_curCharactor.Alive.Value)
                        {
                            return false;
                        }
                        //判断是否隐身
                        if (actor.VisibleMask != 0)
                        {
                            return false;
                        }
                        if (!xGameObjectUtility.DistanceInScopeWithBound(m_targetpostion, m_targetColider,actor.transform.position, actor.colliderRaidus, m_Distance))
                        {
                            return false;
                        }
                        if (m_targetIdList.Contains(actor.InstanceID))
                        {
                            return false;
                        }
                        return true;
                    }, m_listTmp);
                    //寻找身边的一个角色
                    if (m_listTmp.Count > 0)
                    {
                        m_aCtor = m_listTmp[0];
                        m_listTmp.Clear();
                    }
                }
                //已完成、没有找到或目标角色已经死亡，返回终点
                if (_CheckFinished() || null == m_aCtor || !m_aCtor.Alive.Value)
                {
                    if (null != m_Target && null != m_Target.transform)
                    {
                        m_startpostion = _CheckCharactorPos(m_targetForward * 0.5f + m_targetpostion);
                    }
                    //结束
                    m_movespeed = _ComputeArrivalVelocity(m_speed, m_startpostion, m_curCharactor.transform.position);
                    // Arrival means being closer than one frame's step: at speed 20 and deltaTime
                    // 0.02 the step is 0.4, so within 0.4 units the caster snaps onto the point
                    // and the dash ends.
                    bool m_isarrive = (Vector3.Distance(m_curCharactor.transform.position, m_startpostion) < (Time.deltaTime * m_movespeed).magnitude);
                    if (m_isarrive)
                    {
                        m_curCharactor.transform.position = m_startpostion;
                        _OnUpdateEnd();
                        yield break;
                    }
                }
                else
                {
                    //向目标移动
                    m_movespeed = _ComputeArrivalVelocity(m_speed, m_aCtor.transform.position, m_curCharactor.transform.position);
                    bool m_IsArrive = (Vector3.Distance(m_curCharactor.transform.position, m_aCtor.transform.position) < (Time.deltaTime * m_movespeed).magnitude);
                    if (m_IsArrive)
                    {
                        m_targetIdList.Add(m_aCtor.InstanceID);
                        _Cmpskill(m_aCtor);
                        m_aCtor = null;
                    }
                }
                m_curCharactor.transform.position += Time.deltaTime * m_movespeed;
                yield return null;
            }
        }
        //重置起始值
        void _ResetMove()
        {
            m_Distance = 0.0f;
            m_fTotalTimer = 0.0f;
            m_targetnum = 0;
            m_startpostion = Vector3.zero;
            m_speed = 0.0f;
            m_movespeed = Vector3.zero;
            m_targetIdList.Clear();
        }
        //判断角色的目标坐标
        private Vector3 _CheckCharactorPos(Vector3 Pos)
        {
            // Points above 0.3 are dropped to ground level, so (2, 0.5, 3) becomes (2, 0, 3); a y
            // of 0.3 or below, including negatives, is kept.
            if (Pos.y > 0.3f)
                Pos.y = 0;
            return Pos;
        }
        private bool _CheckFinished()
        {
            // The dash is finished once hits reach m_targetnum; with m_targetnum 0 or less it is
            // finished from the start, so the caster goes straight to the landing point.
            if (m_targetIdList.Count < m_targetnum)
            {
                return false;
            }
            return true;
        }
        //往角色里面塞技能
        private void _Cmpskill(DynamicCharactor actor)
        {
            if (null == m_curCharactor)
                return;
            // The request carries attacker and defender ids, teams and role types, plus the skill
            // id if a skill still exists at m_Skillindex, and the saved source id. It is sent to
            // CombatStrategy as AP_DAMAGE with iDamage 0.
            var args = TEventArgs<DamageInfo>.AutoCreate();
            args.eAttackerType = (int)m_curCharactor.staticData.RoleType;
            args.iAttackID = m_curCharactor.InstanceID;
            args.iAttackTeamID = m_curCharactor.TeamID;
            args.eDefencerType = (int)actor.staticData.RoleType;
            args.eSourceType = EDamageSourceType.EDST_SKILL;
            Hero.HeroSkillModel skill =m_curCharactor.GetSkillModelByIndex(m_Skillindex);
            if (null != skill)
            {
                args.iSourceSkillID = skill.ID;
            }
            args.iSourceID = m_iSourceId;
            args.iDefencerTeamID = actor.TeamID;
            args.iDefencerID = actor.InstanceID;
            args.iDamage =0; 
            args.eSourceIDType = EDamageType.AP_DAMAGE;
            TSingleton<CombatStrategy>.GetInstance().RequestDamage(args);

        }
        private Vector3 _ComputeArrivalVelocity(float speed, Vector3 target, Vector3 position)
        {
            // Returns the direction to the target scaled to speed: a target at (3, 0, 4) from the
            // origin at speed 10 gives (6, 0, 8). When target equals position the normalized
            // vector is zero, so the velocity is zero.
            Vector3 distance = target - position;
            Vector3 tagetspeed = distance.normalized * speed;
            return tagetspeed;
        }
		private void Awake() 
		{
			// Settings come from an XDataMasterYiSkillController on the same GameObject when one
			// exists; without it, the inspector values stay.
			XDataMasterYiSkillController xxController = GetComponent<selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono.ConcreteHeroController.XDataMasterYiSkillController>();
			if (null != xxController) 
			{
				this.enabled = xxController.enabled;
				this.m_speed = xxController.m_speed;
				this.m_targetnum = xxController.m_targetnum;
				this.m_Distance = xxController.m_Distance;
				this.m_Skillindex = xxController.m_Skillindex;
			}
		}
    }
}
