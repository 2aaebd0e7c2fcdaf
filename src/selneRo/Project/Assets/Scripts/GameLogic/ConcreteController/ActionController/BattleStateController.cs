/*
 * Tracks whether a character is idle or fighting through a two-state machine, and publishes each
 * accepted transition through a notifier that listeners subscribe to. Main-role characters are
 * driven by damage and action-change events and by the fight state's Update, which returns 1 to
 * drop back to idle. Follower characters skip the machine's Update; they enter the fight state
 * while within 7 units of the main hero and are forced to idle otherwise. Instances come from a
 * pool, and AutoCreate(true) or Init must run to register the states. Dispose unsubscribes before
 * it releases the machine.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController
{
	using System.IO;
	using UnityEngine;
	using UnityEngine.Events;
	using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
	using selneRo.Project.Assets.Scripts.GameLogic.Helper;
	using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates;
	using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController.BattleState;
	using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
	using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
	using xGameData.Charactor;
	using xGameUtility;
	using xGameUtility.TFSM;

	public class BattleStateController : TPoolClass<BattleStateController>, IClear, IDisposable2, IController<DynamicCharactor>
	{
		#region STATE
		public enum BattleState
		{
			BattleIdle = 0,
			BattleFight = 1,
			BattleMax = 2,
			/// <summary>
			/// The spelling the move controller uses for the idle state.
			/// </summary>
			BattleStand = BattleIdle,
		}
		#endregion

		private DynamicCharactor	m_mainactor;
		private DynamicCharactor	m_context = null;
		private TFStateMachine<DynamicCharactor>				m_fsm = new TFStateMachine<DynamicCharactor>();
		private TSimpleNotifier<BattleState>	m_currentState = new TSimpleNotifier<BattleState>(BattleState.BattleIdle);

		
		public BattleStateController(){}
		
		#region CLASSPOOL
		/// <summary>
		/// Takes an instance from the pool. Pass false only when the caller will call Init itself,
		/// because without Init the machine has no states.
		/// </summary>
		public static BattleStateController AutoCreate(bool bInit)
		{
			BattleStateController ret = AutoCreate();
			if(bInit)
			{
				ret.Init();
			}
			return ret;
		}
		#endregion
		#region FILEIO
		public void Save(BinaryWriter bw)
		{
			return ;
		}
		public bool Load(BinaryReader br)
		{
			return true;
		}
		#endregion

		public void Init()
		{
			m_fsm.AddState((int)BattleState.BattleIdle, new BattleStateBase());
			m_fsm.AddState((int)BattleState.BattleFight, new BattleFightState());

			// With no context yet, _ChangeState returns early and the notifier keeps its initial
			// BattleIdle.
			_ChangeState(BattleState.BattleIdle, true);
		}
		
		public DynamicCharactor Context
		{
			get
			{ 
				return m_context; 
			}
			set
			{
				// Unsubscribes only for a main-role previous context, matching the condition under
				// which listeners were added, so assigning the same main context twice does not
				// stack handlers.
				if(null != m_context)
				{
					if(m_context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MAIN)
					{
						TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
						TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionChange);	
					}
				}

				m_context = value;

				if(null != m_context)
				{
					if(m_context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MAIN)
					{
						// The machine receives a context only for main-role characters.
						m_fsm.SetContext(m_context);
						TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
						TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionChange);
					}
				}
			}
		}
		public int Update(float fElpaseTime)
		{
			if(!Enable)
			{
				return 0;
			}

			if(!CharactorHelper.IsValid(m_context))
			{
				return 0;
			}

			if(m_context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.FOLLOWER)
			{
				if(CharactorHelper.IsValid(m_mainactor))
				{
					// Hidden followers, those with a non-zero visibility mask, keep their current
					// state.
					if(m_context.VisibleMask != 0)
					{
						return 0;
					}

					float fdistance = Vector3.Distance(m_mainactor.transform.position, m_context.transform.position);
					// Example: a follower 5 units from the hero enters or refreshes the fight
					// state each frame, and at 8 units it is forced back to idle.
					if(fdistance < 7f)
					{
						TryEnterBattleState();
					}
					else
					{
						_ChangeState(BattleState.BattleIdle, true);
					}
				}
				else
				{
					// While the main hero is not valid, it is looked up by master ID and used from
					// the next frame on.
					int imasterId = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID();
					m_mainactor = DynamicCharactorMgr.GetInstance().FindCharactor(imasterId);	
				}
			}
			else
			{
				int iRet =m_fsm.Update(fElpaseTime);
				// 1 from the active state means it wants to leave, and the change to idle is
				// requested without force.
				if(iRet == 1)
				{
					_ChangeState(BattleState.BattleIdle, false);
				}
			}

			return 0;
		}
		public int FixedUpdate(float fElpaseTime)
		{
			m_fsm.FixedUpdate(fElpaseTime);
			return 0;
		}

		public bool Enable { get;set; }
		public void onCVisible(bool bCVisible)
		{
		}
		
		#region CLEAR
		public void Reset()
		{
			// Resets only the published state; the machine's active state is left as it is.
			m_currentState.Value = BattleState.BattleIdle;
		}
		public void Dispose(bool bShouldRecycle)
		{
			// Clearing the context first removes the event listeners before the machine is
			// disposed.
			Context = null;
			m_currentState.Clear();
			m_fsm.Dispose();
			if(bShouldRecycle)
			{
				Recycle(this);
			}
		}
		public void Clear()
		{
		}
		#endregion

		public BattleState CurrentState 
		{
			get{return m_currentState.Value;}
		}

		public void AddStateChangeListener(UnityAction<BattleState , BattleState> fun)
		{
			m_currentState.AddListener(fun);
		}
		public void RemoveStateChangeListener(UnityAction<BattleState , BattleState> fun)
		{
			m_currentState.RemoveListener(fun);
		}

		public void TryEnterBattleState()
		{
			// If already fighting, restart the countdown instead of entering again; otherwise
			// request the fight state without force.
			if(null != m_fsm.CurrentState && (int)BattleState.BattleFight == m_fsm.CurrentState .Index)
			{
				((BattleFightState)m_fsm.CurrentState).Reset();
			}
			else
			{
				_ChangeState(BattleState.BattleFight, false);
			}
		}

		protected void _OnDamage(object sender, System.EventArgs param)
		{
			DynamicCharactor dynamicchar = sender as DynamicCharactor;
			if( null == dynamicchar || dynamicchar != m_context ||null == m_context)
			{
				return;
			}

			DamageInfo damageinfo = (object)param as DamageInfo;

			if( null == damageinfo )
			{
				return ;
			}

			// Any damage with DamageInfo aimed at this context starts or prolongs the fight.
			TryEnterBattleState();
		}


		protected void _OnActionChange(object sender, System.EventArgs e)
		{
			DynamicCharactor dynamicchar = sender as DynamicCharactor;
			if( null == dynamicchar || dynamicchar != m_context ||null == m_context)
			{
				return;
			}

			ChangeActionArgs changeActionArgs = (object)e as ChangeActionArgs;

			if( null == changeActionArgs )
			{
				return ;
			}

			// Idle, jump and the attack-to-skill range all start or prolong the fight, death
			// forces idle, and other statuses leave the state unchanged.
			if(changeActionArgs.actionStatus == (int)xGameData.PublicEnum.ACTION_STATUS.IDLE 
			   || changeActionArgs.actionStatus == (int)xGameData.PublicEnum.ACTION_STATUS.JUMP)
			{
				TryEnterBattleState();
			}
			else if(changeActionArgs.actionStatus >= (int)xGameData.PublicEnum.ACTION_STATUS.ATTACK 
			        && changeActionArgs.actionStatus <= (int)xGameData.PublicEnum.ACTION_STATUS.SKILL_6)
			{
				TryEnterBattleState();
			}
			else if(changeActionArgs.actionStatus == (int)xGameData.PublicEnum.ACTION_STATUS.DEATH)
			{
				_ChangeState(BattleState.BattleIdle, true);
			}
		}


		protected void _ChangeState(BattleState State, bool bForce)
		{
			if(null == m_context)
			{
				return ;
			}
			
			// The notifier changes only when the machine accepts the change, so listeners see real
			// transitions only.
			if(m_fsm.ChangeState((int)State, bForce, false))
			{
				m_currentState.Value = State;
			}
		}
	}
}
