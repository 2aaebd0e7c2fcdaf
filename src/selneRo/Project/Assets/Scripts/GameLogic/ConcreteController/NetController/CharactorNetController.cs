/*
 * Reports the local main hero's movement and state changes to the server as combat protocol
 * messages. Setting Context subscribes to level-wide action-change and add-buff events, plus
 * target, movement-control and data listeners on the character, and fetches its FSM controller.
 * Each handler filters events down to this character and sends the matching message. Every Update
 * quantises the hero's heading and sends a position-with-heading message when the heading bucket
 * changes or the hero moves far enough. It also sends periodic move messages while the hero keeps
 * moving, and resends the visibility mask when it changes or on a timer. Init should run first so
 * the interval and angle step come from the level's globals.
 */
using System;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using xGameUtility;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.NetController
{
	public class CharactorNetControllerPool : xGameUtility.TPoolClass<CharactorNetController>
	{
		/// <summary>
		/// With bInit false, the instance keeps the sync interval and angle step it already holds:
		/// 0.1 s and 10 degrees when new.
		/// </summary>
		public static CharactorNetController AutoCreate(bool bInit)
		{
            CharactorNetController cc = xGameUtility.TPoolClass<CharactorNetController>.AutoCreate();
			if(bInit)
			{
				cc.Init();
			}
			return cc;
		}
	}
    /// <summary>
    /// 角色控制器
    /// </summary>
    public class CharactorNetController : IClear, IDisposable2, IController<DynamicCharactor>
    {
        #region 成员变量
        protected DynamicCharactor m_context;
        /// <summary>
        /// Fetched when Context is set. _GetMoveState reads its current state to classify the move,
        /// and skips that test when this is null.
        /// </summary>
        protected TCharactorFSMController<DynamicCharactor> m_fsmcontroller;
		/// <summary>
		/// Seconds between periodic move messages, also used as the send throttle while colliding.
		/// Init overwrites it from a millisecond global, so 150 becomes 0.15.
		/// </summary>
		protected float TRANS_SYN_TIME			= 0.100f;
        protected int TRANS_SYN_ANGLE = 10; //顺时针 N度
        //移动信息
        protected float m_fTime = 0;                    //计时器
        /// <summary>
        /// Time since the last send while colliding. Unlike m_fTime, it is reset only by the
        /// collision branch of Update.
        /// </summary>
        protected float m_fCollisionTime = 0;           //碰撞时间
        /// <summary>
        /// Distance from m_lastMovePos that forces a position-with-heading message.
        /// </summary>
        protected float MOVE_SYN_DELTA = 3.0f;          //位移同步阈值	
		/// <summary>
		/// Minimum distance from m_lastPos that must be exceeded, together with the interval,
		/// before a periodic move message is sent.
		/// </summary>
		protected float TRANS_SYN_DELTA			= 0.6f;
		//角度信息
		protected float m_fAngle				= 0;                    //方向角度
		/// <summary>
		/// Heading bucket last reported, compared with m_CurAngle to detect a turn.
		/// </summary>
		protected float m_LastAngle				= 0;
		/// <summary>
		/// A heading bucket index, not degrees. Multiply by TRANS_SYN_ANGLE to get the angle that
		/// is sent.
		/// </summary>
		protected float m_CurAngle				= 0;
        //自己可见
        int m_visible = 0;
        /// <summary>
        /// Seconds between unconditional visibility resends. m_fdeltvisble counts down to the next
        /// one and starts at 1, so the first timed resend comes sooner.
        /// </summary>
        protected float TRANS_SYN_VISBLE = 5f;
        float m_fdeltvisble = 1f;
        //是否模型选中使能
        protected bool m_bSelEnable = true;
        /// <summary>
        /// Distance from m_lastPos this frame. It is zeroed whenever a position message goes out,
        /// so the periodic check has to wait for fresh movement.
        /// </summary>
        float m_fDeltMove = 0.0f;         //位移增量
        /// <summary>
        /// Anchor for the periodic move check, reset by every position and move message.
        /// </summary>
        Vector3 m_lastPos = Vector3.zero;
        /// <summary>
        /// Anchor for the large-move check, reset only by position-with-heading messages.
        /// </summary>
        Vector3 m_lastMovePos = Vector3.zero;
        //位移推断
        protected Vector3 m_InferPos = new Vector3();
        #endregion
		public CharactorNetController()
		{
				
		}
        /// <summary>
        /// 自动保存接口 
        /// </summary>
        /// <param name="bw"></param>
        public void Save(BinaryWriter bw)
        {

        }
        /// <summary>
        /// 自动加载接口
        /// </summary>
        /// <param name="br"></param>
        /// <returns></returns>
        public bool Load(BinaryReader br)
        {
            return true;
        }
		/// <summary>
		/// 初始化
		/// </summary>
		public void Init()
		{
			int iData			= 0;
			// Globals are integers. The interval arrives in milliseconds and is divided by 1000;
			// if a parameter is missing, the current value stays.
			if(LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_POSITION_SYN_TIME, out iData))
				TRANS_SYN_TIME	= iData / 1000.0f;

            int iAngle = 0;
            if (LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_POSITION_SYN_ANGLE, out iAngle))
                TRANS_SYN_ANGLE = iAngle;
		}
        /// <summary>
        /// All listener wiring happens in this setter, so the context must be changed through the
        /// property rather than by writing m_context.
        /// </summary>
        public DynamicCharactor Context
        {
            get { return m_context; }
            set
            {
                // The previous character's handlers are detached before the field changes, so its
                // events stop reaching this controller when it is reassigned or cleared on
                // Dispose.
                if (Context != null)
                {
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, new EventHandler<EventArgs>(_OnActionStateChanged));
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_EVENT_ADD_BUFF, new EventHandler<EventArgs>(_OnActorAddBuff));
                    m_context.RemovetargetChangeListener(new UnityAction<DynamicCharactor, DynamicCharactor>(_OnChangeTarget));
                    m_context.MoveControl.RemoveListener(new UnityAction<bool, bool>(_OnMoveControlerChanged));
                    m_context.DynamicData.RemoveDataChangeListener(2004, new UnityAction<int, int>(_OnLevelChanged));
                }
                m_context = value;
                if (m_context != null)
                {
                    TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, new EventHandler<EventArgs>(_OnActionStateChanged));
                    TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_EVENT_ADD_BUFF, new EventHandler<EventArgs>(_OnActorAddBuff));
                    m_context.AddTargetChangeListener(new UnityAction<DynamicCharactor, DynamicCharactor>(_OnChangeTarget));
                    m_context.MoveControl.AddListener(new UnityAction<bool, bool>(_OnMoveControlerChanged));
                    m_context.DynamicData.AddDataChangeListener(2004, new UnityAction<int, int>(_OnLevelChanged));
                    m_fsmcontroller = m_context.GetController<TCharactorFSMController<DynamicCharactor>>();
                    // Only player-team characters that are not robots are reported. m_bSelEnable
                    // gates Update and target-change messages, and a null context clears it.
                    if (m_context.TeamID == LevelInfoManager.GetInstance().PlayerTeamID && m_context.AIType != CharactorDataDefine.EACTORAITYPE.CHARACTORAITYPE_ROBOT)
                    {
                        m_bSelEnable = true;
                    }
                    else
                    {
                        m_bSelEnable = false;
                    }
                }
                else
                {
                    m_bSelEnable = false;
                }
            }
        }
        /// <summary>
        /// 刷新角色位置朝向
        /// </summary>
        /// <param name="fElpaseTime">Elpase time.</param>
        public virtual int Update(float fElpaseTime)
        {
            if (m_bSelEnable == false)
                return 0;

            // Only the main hero is synchronised from this client, even when other player-team
            // characters have a controller.
            if (m_context == null || m_context.InstanceID != LevelInfoManager.GetInstance().GetMainHeroID())
                return 0;

			// Both timers advance only while this controller is synchronising the main hero.
			m_fTime 		+= fElpaseTime;
            m_fCollisionTime += fElpaseTime;
           
            m_fDeltMove = Vector3.Distance(m_context.transform.position, m_lastPos);

            // Rounds the heading to the nearest multiple of TRANS_SYN_ANGLE. With a 10-degree
            // step, 47° gives (47 + 5) / 10 = 5.2, truncated to bucket 5 and sent as 50°. 356°
            // gives bucket 36 and is sent as 360°.
            m_CurAngle = (int)((Mathf.Abs(m_context.CRotation.eulerAngles.y) + TRANS_SYN_ANGLE / 2f) / TRANS_SYN_ANGLE);
            
            if (m_context.Alive.Value == true)
            {
                // A new heading bucket is sent at once with an inferred point ahead of the hero.
                // Zeroing m_fDeltMove and m_fTime keeps the periodic check below from firing again
                // this frame.
                if (m_LastAngle != m_CurAngle)
                {
                    m_LastAngle = m_CurAngle;

                    m_fDeltMove = 0.0f;
                    m_fTime = 0.0f;
                    m_lastPos = m_context.transform.position;
                    m_lastMovePos = m_context.transform.position;
                    _GetMoveState((short)(NET_PROCOTOCAL.NET_CMD_TRANS_POSTION), true);
                }
                else
                {
                    float pos_delta = Vector3.Distance(m_context.transform.position, m_lastMovePos);
                    // While colliding, position messages are limited to one per TRANS_SYN_TIME
                    // unless the hero has moved MOVE_SYN_DELTA or more. They carry the current
                    // position in place of an inferred point.
                    if (m_context.Collision == true)
                    {
                        if (m_fCollisionTime >= TRANS_SYN_TIME || pos_delta >= MOVE_SYN_DELTA)
                        {
                            m_LastAngle = m_CurAngle;

                            m_fDeltMove = 0.0f;
                            m_fCollisionTime = 0.0f;
                            m_fTime = 0.0f;
                            m_lastPos = m_context.transform.position;
                            m_lastMovePos = m_context.transform.position;

                            _GetMoveState((short)(NET_PROCOTOCAL.NET_CMD_TRANS_POSTION), false);
                        }
                    }
                    // !!!只有位移变化了才触发消息
                    else
                    {
                        //位移变化大
                        if (pos_delta >= MOVE_SYN_DELTA)
                        {
                            m_LastAngle = m_CurAngle;
                            m_fDeltMove = 0.0f;
                            m_fTime = 0.0f;
                            m_lastPos = m_context.transform.position;
                            m_lastMovePos = m_context.transform.position;

                            // Without a collision, only a move of at least MOVE_SYN_DELTA (3 units
                            // by default) from the last reported point triggers this message, and
                            // it includes the inferred point.
                            _GetMoveState((short)(NET_PROCOTOCAL.NET_CMD_TRANS_POSTION), true);
                        }
                    }
                }            
            }

			// Periodic move report, sent once TRANS_SYN_TIME has passed and the hero is more than
			// TRANS_SYN_DELTA from m_lastPos. With 0.1 s and 0.6, a hero moving 8 units per second
			// is 0.8 away at 0.1 s and reports then. At 5 units per second it waits until about
			// 0.12 s.
			if(m_fTime >= TRANS_SYN_TIME && m_fDeltMove > TRANS_SYN_DELTA)
			{
                if (m_context.Alive.Value == true && m_fDeltMove > float.Epsilon)
                {
                    _GetMoveState((short)(NET_PROCOTOCAL.NET_CMD_MOVETO), false);
                    m_lastPos = m_context.transform.position;
                }

				// The timer restarts whenever both thresholds are met, even for a dead hero that
				// sends nothing. In that case m_lastPos stays where it was.
				m_fTime 			= 0.0f;
			}

            // 自己可见
            m_fdeltvisble -= fElpaseTime;
            // The mask is resent whenever it differs from the last one sent, and at least every
            // TRANS_SYN_VISBLE seconds regardless. m_visible starts at 0, so a nonzero mask goes
            // out on the first synchronised frame.
            if (m_visible != m_context.VisibleMask || m_fdeltvisble < 0f)
            {
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)NET_PROCOTOCAL.NET_CMD_VISIBLE, StructSend.GetObjectParam_Int2(m_context.InstanceID, m_context.VisibleMask), m_context.TeamID, (int)m_context.AIType);
                m_visible = m_context.VisibleMask;
                m_fdeltvisble = TRANS_SYN_VISBLE;
            }

			return 0;
		}
		/// <summary>
		/// Fixeds the update.
		/// </summary>
		/// <param name="fElpaseTime">Frame time.</param>
		public int FixedUpdate(float fElpaseTime)
		{
			return 0;
		}

		/// <summary>
		/// 获取或设置控制器是否使能
		/// </summary>
		public bool Enable { get; set; }

		/// <summary>
		/// 使能是否显示
		/// </summary>
		/// <param name="bCVisible"></param>
		public void onCVisible(bool bCVisible)
		{
		}

		/// <summary>
		/// 重置控制器
		/// </summary>
		public void Reset()
		{
            // Returns counters and anchors to their starting values for pooled reuse. The sync
            // interval, angle step and collision timer keep their current values.
            m_bSelEnable = true;
            m_fTime = 0.0f;
            m_fAngle = 0;
            m_LastAngle = 0;
            m_CurAngle = 0;
            m_visible = 0;
            m_fDeltMove = 0.0f;
            m_fdeltvisble = 1;
            m_lastPos = Vector3.zero;
            m_lastMovePos = Vector3.zero;
        }
        /// <summary>
        /// 销毁自己
        /// </summary>
        public virtual void Dispose(bool bShouldRecycle)
        {
            // Clearing Context first detaches every listener and clears m_bSelEnable. Reset then
            // sets m_bSelEnable to true, and a later Context assignment recomputes it.
            Context = null;
            Reset();
            if (bShouldRecycle)
            {
                xGameUtility.TPoolClass<CharactorNetController>.Recycle(this);
            }
        }
        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
        }
        /// <summary>
        /// Classifies the hero's state and sends the given protocol. PosPro selects the payload
        /// layout, and flag matters only for position messages.
        /// </summary>
        protected void _GetMoveState(int PosPro,bool flag = false)
        {
			
        	if(!CharactorHelper.IsValid(m_context))
			{
				return;
			}
            // 数据取得 0:idle 1:normal 2.abnPause 3.abnInvalid 4.moveBlock
            int stateJoy = 0;

            // Later checks override earlier ones: an abnormal status replaces the attack code, and
            // the collision code applies only when no other code was set.
            if (m_fsmcontroller != null)
            {
                if (m_fsmcontroller.CurrentState >= (int)HmiMovePointAI.GAME_OBJ_STATE.GOBJS_ATTACK)
                {
                    stateJoy = 1;
                }
            }
            if (AbnormalManager.GetInstance().HaveAbnormal(m_context.InstanceID))
            stateJoy=2;
            if (stateJoy == 0 && m_context.Collision == true)
            {
                stateJoy = 4;
            }
            // Move messages carry the instance ID as an int plus four more fields. Position
            // messages cast the ID to short and append a second point: the inferred one when flag
            // is set, or the current position again otherwise.
            if (PosPro == (short)(NET_PROCOTOCAL.NET_CMD_MOVETO))
            {
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)PosPro, new object[] { m_context.InstanceID, (float)m_context.transform.position.x, (float)m_context.transform.position.z, (float)(m_CurAngle * TRANS_SYN_ANGLE), (byte)(stateJoy) }, m_context.TeamID, (int)m_context.AIType);
            }
            else if(flag)
            {
                // The inferred point lies 4 units ahead along the quantised heading. Bucket 9 with
                // a 10-degree step rotates forward (0, 0, 1) by 90° about up to (1, 0, 0), so the
                // point is position + (4, 0, 0).
                m_InferPos = (Quaternion.AngleAxis((m_CurAngle * TRANS_SYN_ANGLE), Vector3.up) * new Vector3(0, 0, 1.0f).normalized) * 4 + m_context.transform.position;
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)PosPro, new object[] { (short)m_context.InstanceID, (float)m_context.transform.position.x, (float)m_context.transform.position.z, (float)(m_CurAngle * TRANS_SYN_ANGLE), (byte)(stateJoy), 
                (float)m_InferPos.x,(float)m_InferPos.z}, m_context.TeamID, (int)m_context.AIType);
            }
            else
            {
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)PosPro, new object[] { (short)m_context.InstanceID, (float)m_context.transform.position.x, (float)m_context.transform.position.z, (float)(m_CurAngle * TRANS_SYN_ANGLE), (byte)(stateJoy), 
                (float)m_context.transform.position.x,(float)m_context.transform.position.z}, m_context.TeamID, (int)m_context.AIType);
            }
        }

		#region network callbacke

        protected void _OnLevelChanged(int iCur, int iLast)
		{

		}

		protected void _OnMoveControlerChanged(bool iCur, bool iLast)
		{
			if(m_context != null)
			{
                byte status = 0;
                if (iCur) status = 1;
                // Sends 1 when the new value is true and 0 otherwise. The previous value is not
                // used.
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)NET_PROCOTOCAL.NET_CMD_LTSTATE, StructSend.GetObjectParam_IB(m_context.InstanceID, status), m_context.TeamID, (int)m_context.AIType);
			}
		}

        private void _OnActionStateChanged(object sender, System.EventArgs e)
        {
            DynamicCharactor context = sender as DynamicCharactor;
            // The action-change event is level-wide, so events from other characters are dropped
            // here.
            if (context == null || m_context == null || context != m_context)
            {
                return;
            }

            ChangeActionArgs cag = e as ChangeActionArgs;
            if (cag == null)
            {
                return;
            }
            int enemyID = 0;
            if (m_context.CurrentEnemy != null)
            {
                enemyID = m_context.CurrentEnemy.InstanceID;
            }
            // The move timer and both anchors are reset so the position message below becomes the
            // new baseline. The action message then carries the current enemy's ID (0 when there
            // is none) and the new action status.
            m_fAngle = m_context.CRotation.eulerAngles.y;
            m_fTime = 0;
            m_lastPos = m_context.transform.position;
            m_lastMovePos = m_context.transform.position;
            _GetMoveState((short)(NET_PROCOTOCAL.NET_CMD_TRANS_POSTION), false);
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)NET_PROCOTOCAL.NET_CMD_III_FUNCTOR, new object[] { m_context.InstanceID, enemyID, cag.actionStatus }, m_context.TeamID, (int)m_context.AIType);
        }

        private void _OnActorRemoveBuff(object sender, System.EventArgs e)
        {
            DynamicCharactor changeActor = sender as DynamicCharactor;
            if (changeActor == null || m_context == null)
            {
                return;
            }

            if (changeActor.InstanceID != m_context.InstanceID)
            {
                return;
            }

            RemoveBuffArgs rag = e as RemoveBuffArgs;
            if (rag == null)
            {
                return;
            }

            if (rag.buff == null)
            {
                return;
            }

            // Sent only after the sender matches this character's ID and the arguments carry a
            // buff. It includes the buff's data ID and its creator's ID and team.
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)NET_PROCOTOCAL.NET_CMD_BUFF_REMOVE, new object[] { m_context.InstanceID, rag.buff.Data.ID, rag.buff.CreatorID, rag.buff.CreatorTeam }, m_context.TeamID, (int)m_context.AIType);
        }

        private void _OnChangeTarget(DynamicCharactor cur, DynamicCharactor last)
        {
            if(m_bSelEnable == false)
                return;

            if (m_context == null)
            {
                return;
            }

            // A cleared target is reported as ID 0.
            int targetID = 0;

            if (cur != null)
            {
                targetID = cur.InstanceID;
            }

            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)NET_PROCOTOCAL.NET_CMD_SET_AI_TARGET, StructSend.GetObjectParam_Int2(m_context.InstanceID, targetID), m_context.TeamID, (int)m_context.AIType);
        }

        /// <summary>
        /// 角色添加了新的buff
        /// </summary>
        private void _OnActorAddBuff(object sender, System.EventArgs e)
        {
            DynamicCharactor changeActor = sender as DynamicCharactor;
            if (changeActor == null || m_context == null)
            {
                return;
            }

            if (changeActor.InstanceID != m_context.InstanceID)
            {
                return;
            }

            AddBuffArgs addArg = e as AddBuffArgs;
            if (addArg == null)
            {
                return;
            }
            
        }

		#endregion
    }
}
