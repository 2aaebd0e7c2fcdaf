/*
 * Keeps a chest actor dead, hidden and counting down until it respawns. OnEnter marks the actor
 * not alive, reads its relive cooldown (or 3 seconds), publishes it in ReliveCD and deactivates
 * its GameObjects. Update counts down and, on timeout, raises a respawn event in PVE or while the
 * near-field link is connected. The state listens for that event while bound to an actor, and a
 * matching InstanceID revives the chest, shows its objects and requests the idle action.
 */
using System;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
using UnityEngine;

using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{

	//==================================static
	public class ChestDeadStatePool : TPoolClass<ChestDeadState> {}



	public class ChestDeadState : CharactorIdleState
	{
		//==================================attribute
		protected float m_fElpaseTime = 0.0f;

		#region interfaces

		public ChestDeadState()
		{
		}

		public override void Dispose(bool bShouldRecycle)
		{
			base.Dispose(false);
			m_fElpaseTime = 0.0f;
			if( bShouldRecycle )
			{
				TPoolClass<ChestDeadState>.Recycle(this);
			}
		}


		protected override void OnSetContextCallback(ConcreteCharactor.DynamicCharactor context)
		{
			if(null!=context)
			{
				// Registered only for a real context; removal on unbind runs unconditionally.
				TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnRepawnEvent);
			}

			base.OnSetContextCallback( context );
		}

		protected override void OnRemoveContextCallback(ConcreteCharactor.DynamicCharactor context)
		{
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnRepawnEvent);

			base.OnRemoveContextCallback( context );
		}

		/// <summary>
		/// Interruption is refused while the chest is dead or unbound.
		/// </summary>
		public override bool CanInterrupt(int iTargetIndex)
		{
			if(null==m_context)
			{
				return false;
			}

			//is alive?
			if(!m_context.Alive.Value)
			{
				return false;
			}

			return true;
		}

		public override bool OnEnter()
		{
			if(!base.OnEnter())
			{
				return false;
			}			

			//not alive
			m_context.Alive.Value = false;

			//setup timer
			int tDynamicData;
			// Example: a cooldown of 5 shows ReliveCD 5, and after 4.5 seconds the truncated value
			// shown is 0.
			if(m_context.DynamicData.GetValue((int)xGameTypes.ActorData.EDynamicNumericDefine.DND_RELIVE_COOLDOWN, out tDynamicData ) )
			{
				m_fElpaseTime = tDynamicData;
			}
			else
			{
				m_fElpaseTime = 3.0f;
			}

			m_context.ReliveCD.Value = (int)m_fElpaseTime;
			
			_EnableGraphics(false);

			return true;
		}

		public override int Update(float fElapseTime)
		{
			// A respawn already handled by _OnRepawnEvent ends the state.
			if(m_context.Alive.Value)
			{
				return (int)FsmReturn.Succeed;
			}

			m_fElpaseTime -= fElapseTime;

			m_context.ReliveCD.Value = (int)m_fElpaseTime;

			if(m_fElpaseTime <= 0.0f)
			{
				// Outside PVE and without a near-field connection no event is raised, but the
				// state still ends with Succeed.
				_OnDeadTimeOut();
				return (int)FsmReturn.Succeed;
			}

			return (int)FsmReturn.Continue;
		}

		#endregion

		//==================================implement
		protected override void _SelectAnimation()
		{
			//dont call base
		}

		protected virtual void _OnDeadTimeOut()
		{
			//pve to locale ship
			if(TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
			{
				TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACOTR_RESPAWN, m_context, null );
			}
			else if(TSingleton<NearFieldManager>.GetInstance().IsConnected())
			{
				TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACOTR_RESPAWN, m_context, null );
			}
		}

		protected void _OnRepawnEvent(object sender, EventArgs e)
		{
			ConcreteCharactor.DynamicCharactor _instance = sender as ConcreteCharactor.DynamicCharactor;

			if(null == m_context || null == _instance )
			{
				return;
			}

			// Respawn events for other actors are ignored.
			if(m_context.InstanceID != _instance.InstanceID)
			{
				return;
			}

			_Respawn();
		}


		protected void _Respawn()
		{
			// Reviving before the timer resets lets the next Update see Alive and finish the
			// state.
			m_context.Alive.Value = true;
			m_fElpaseTime = 0.0f;
			m_context.ReliveCD.Value = 0;

			_EnableGraphics(true);

			ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
			args.actionStatus = (int)ActorActionStatus.AS_IDLE;
			TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, args);
		}

		protected void _EnableGraphics(bool bRespawn)
		{
			if(bRespawn)
			{
				m_context.ImplGameObjectFunction( (GameObject gameObject)=>
				{
					if(null!=gameObject)
					{
						gameObject.SetActive(true);
					}
				});
			}
			else
			{
				m_context.ImplGameObjectFunction( (GameObject gameObject)=>
				{
					if(null!=gameObject)
					{
						gameObject.SetActive(false);
					}
				});
			}
		}

	}
}
