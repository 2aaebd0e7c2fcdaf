/*
 * Keeps a character in the fight state while an enemy is within sight range and a countdown has
 * not run out, and tells the state machine to leave by returning 1 from Update. The countdown
 * length comes from a combat parameter read in the constructor, with 3 seconds used when that
 * lookup fails. An action-change listener, added when a context is set and removed when it is
 * cleared, pins the state while the character attacks or casts a skill, and restarts the countdown
 * each time such an action begins.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController.BattleState
{
	using System.Collections.Generic;
	using selneRo.Project.Assets.Scripts.DataManager;
	using selneRo.Project.Assets.Scripts.Utility;
	using selneRo.Project.Assets.Scripts.GameLogic;
	using selneRo.Project.Assets.Scripts.GameLogic.Helper;
	using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates;
	using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
	using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
	using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
	using selneRo.Project.Assets.Scripts.LevelScript;
	using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
	using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
	using xGameUtility;
	using xGameUtility.Helper;
	using xGameData;

	public class BattleFightState : BattleStateBase
	{
		protected static float m_sfTmp = 0f;
		/// <summary>
		/// Shared by all instances, and each constructor overwrites it with the configured fight
		/// time.
		/// </summary>
		private static float DEFAULT_FIGHT_TIME = 3f;

		private bool	m_bKeepState = false;

		/// <summary>
		/// Field initialisers run before the constructor body, so this starts at the previous
		/// static value; OnEnter and Reset load the configured one.
		/// </summary>
		private float							m_fElapseTime = DEFAULT_FIGHT_TIME;
		private List<DynamicCharactor>			m_targetList = new List<DynamicCharactor>();
		public BattleFightState()
		{
			int iValue = 3;
			if(!TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_BATTLE_FIGHT_TIME, out iValue))
			{
				iValue = 3;
			}

			DEFAULT_FIGHT_TIME = (float)iValue;
		}
		
		public override bool CanInterrupt (int iTargetIndex)
		{
			if(m_bKeepState)
			{
				return false;
			}

			// Leaving is refused while an attack action pins the state or while the countdown is
			// still positive.
			if(m_fElapseTime > 0f)
			{
				return false;
			}

			return true;
		}
		
		public override bool OnEnter()
		{	
			m_fElapseTime = DEFAULT_FIGHT_TIME;
			return true;
		}
		
		public override bool OnExit()
		{
			m_fElapseTime = 0f;
			m_bKeepState = false;
			return true;
		}
		public override int Update (float fElapseTime)
		{
			if(!m_context.Alive.Value)
			{
				m_bKeepState = false;
				// A dead context ends the fight at once and drops the pin, so the next entry
				// starts clean.
				return 1;
			}


			// The countdown keeps running while pinned, but each new attack action restarts it.
			m_fElapseTime -= fElapseTime;
			if(m_bKeepState)
			{
				return 0;
			}
			if(!_IsEnmyInSight())
			{
				return 1;
			}

			if(m_fElapseTime <= 0f)
			{
				return 1;
			}

			return 0;
		}
		

		public override void Reset()
		{
			m_fElapseTime = DEFAULT_FIGHT_TIME;
		}


		protected override void OnRemoveContextCallback(DynamicCharactor context)
		{

			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionChange);	

			base.OnRemoveContextCallback (context);
		}

		protected override void OnSetContextCallback(DynamicCharactor context)
		{
			base.OnSetContextCallback(context);

			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionChange);	
		}


		private bool _IsEnmyInSight()
		{
			int iTargetTeamID = CharactorHelper.GetEnmeyTeamID(m_context.TeamID);

			m_targetList.Clear();

			DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
			delegate(DynamicCharactor charactor)
			{
				if(charactor.TeamID != iTargetTeamID)
				{
					return false;
				}

				// The distance test adds both collider radii on top of the context's sight range.
				if(!xGameObjectUtility.DistanceInScopeWithBound(m_context.transform.position, m_context.colliderRaidus,charactor.transform.position, charactor.colliderRaidus, m_context.staticData.SightRange))
				{
					return false;
				}

				return true;
			},
			m_targetList);

			if (m_targetList.Count > 0)
			{
				// Cleared so the list keeps no character references between calls.
				m_targetList.Clear();
				return true;
			}

			return false;
		}

		protected void _OnActionChange(object sender, System.EventArgs e)
		{
			DynamicCharactor dynamicchar = sender as DynamicCharactor;
			if(null == dynamicchar || dynamicchar != m_context || null == m_context)
			{
				return ;
			}

			ChangeActionArgs changeActionArgs = (object)e as ChangeActionArgs;
			
			if(null == changeActionArgs)
			{
				return ;
			}

			// Idle or jump releases the pin. Any status from ATTACK through SKILL_6 restarts the
			// countdown and pins, a test that depends on those enum values being contiguous. Every
			// other status releases the pin.
			if(changeActionArgs.actionStatus == (int)xGameData.PublicEnum.ACTION_STATUS.IDLE 
			|| changeActionArgs.actionStatus == (int)xGameData.PublicEnum.ACTION_STATUS.JUMP)
			{
				m_bKeepState = false;
			}
			else if(changeActionArgs.actionStatus >= (int)xGameData.PublicEnum.ACTION_STATUS.ATTACK 
			        && changeActionArgs.actionStatus <= (int)xGameData.PublicEnum.ACTION_STATUS.SKILL_6)
			{
				m_fElapseTime = DEFAULT_FIGHT_TIME;
				m_bKeepState = true;
			}
			else
			{
				m_bKeepState = false;
			}
		}
	}
}
