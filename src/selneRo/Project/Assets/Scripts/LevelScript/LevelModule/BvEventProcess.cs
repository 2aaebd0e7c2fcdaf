/*
 * Tracks which hero is currently active for the player's team and for the enemy team, and relays
 * changes to the player's hero through the public delegates. The lazily created singleton must
 * have Init called before it listens for actor-activation events. Each activation of a player hero
 * moves the target-change and data-change listeners from the previous hero to the new one. Dispose
 * undoes this and clears all state but keeps the same instance, so Init must run again before the
 * instance is reused.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelModule
{
	public class BvEventProcess : IDisposable
	{
		public delegate void OnHeroActivated(DynamicCharactor hero);
		public OnHeroActivated onPlayerHeroActive = null;

		public delegate void OnHeroLevelChange(int curValue,int lastValue);
		public OnHeroLevelChange onPlayerHeroLevelChange = null;

		public delegate void OnHeroTargetChange(DynamicCharactor cur, DynamicCharactor last);
		public OnHeroTargetChange onPlayerHeroTargetChange = null;

		public OnHeroActivated onEnemyHeroActive = null;

		private static BvEventProcess instance = null;

		public static BvEventProcess Instance
		{
			get
			{
				if(instance == null)
					instance = new BvEventProcess();
				return instance;
			}
		}

		private DynamicCharactor curHero;
		public DynamicCharactor CurActiveHero
		{
			get
			{
				return curHero;
			}
		}
		private DynamicCharactor curEnemyHero;
		public DynamicCharactor CurEnemyActiveHero
		{
			get
			{
				return curEnemyHero;
			}
		}

		public void Init()
		{
			LevelEventManager.GetInstance().AddEventListener(BattleEvent.LEVEL_EVENT_ACTIVE_ACTOR,OnActiveActor);
		}

		/// <summary>
		/// The hero listeners are detached before curHero is cleared, because afterwards nothing
		/// refers to the hero they were attached to.
		/// </summary>
		public void Dispose()
		{
			LevelEventManager.GetInstance().RemoveEventListener(BattleEvent.LEVEL_EVENT_ACTIVE_ACTOR,OnActiveActor);
			if(curHero != null && curHero.DynamicData != null)
			{
				curHero.RemovetargetChangeListener(OnPlayerHeroTargetChange);
				curHero.DynamicData.RemoveDataChangeListener(2004,OnPlayerHeroLevelChange);
			}


			onPlayerHeroActive = null;
			onPlayerHeroLevelChange = null;
			onPlayerHeroTargetChange = null;
			onEnemyHeroActive = null;

			curHero = null;
			curEnemyHero = null;
		}

		/// <summary>
		/// Ignores events for teams that are neither the player's nor the enemy's, and instance IDs
		/// that find no character.
		/// </summary>
		private void OnActiveActor(System.Object raiser, EventArgs e)
		{	
			ActiveActorChangeArgs args = e as ActiveActorChangeArgs;
			
			if(args == null)
				return;
			
			if(args.TeamID == LevelInfoManager.GetInstance().PlayerTeamID)
            {
				DynamicCharactor dc = DynamicCharactorMgr.GetInstance().FindCharactor(args.ActorInstID);

				if(dc != null)
				{
					// The previous hero's listeners are removed first; otherwise its target and
					// data changes would keep reaching the relays after a switch.
					if(curHero != null)
					{
						curHero.RemovetargetChangeListener(OnPlayerHeroTargetChange);
                        Debug.Log("hero id = " + curHero.InstanceID);
						if(curHero.DynamicData != null)
						{
							curHero.DynamicData.RemoveDataChangeListener(2004,OnPlayerHeroLevelChange);
						}
					}

					curHero = dc;
                    curHero.AddTargetChangeListener(OnPlayerHeroTargetChange);
                    curHero.DynamicData.AddDataChangeListener(2004, OnPlayerHeroLevelChange);

                    Debug.Log("己方英雄激活事件处理   " + args.ActorInstID + " : " + curHero.InstanceID + " : " + curHero.staticData.RoleID + " Time = " + Time.time);

					if(onPlayerHeroActive != null)
						onPlayerHeroActive(dc);
				}
			}
			else if(args.TeamID == LevelInfoManager.GetInstance().EnmyTeamID)
			{
				DynamicCharactor dc = DynamicCharactorMgr.GetInstance().FindCharactor(args.ActorInstID);
				
				if(dc != null)
				{
					// Enemy heroes are only recorded and announced; no listeners are attached to
					// them.
					curEnemyHero = dc;
					if(onEnemyHeroActive != null)
						onEnemyHeroActive(curEnemyHero);
				}
			}
		}

		/// <summary>
		/// Drops notifications in which the target did not actually change.
		/// </summary>
		private void OnPlayerHeroTargetChange(DynamicCharactor cur,DynamicCharactor last)
		{
			if(cur != last)
			{
				if(onPlayerHeroTargetChange != null)
					onPlayerHeroTargetChange(cur,last);
			}
		}

		/// <summary>
		/// Forwards changes of data entry 2004 on the current player hero to
		/// onPlayerHeroLevelChange.
		/// </summary>
		private void OnPlayerHeroLevelChange(int curValue,int lastValue)
		{
			if(onPlayerHeroLevelChange != null)
				onPlayerHeroLevelChange(curValue,lastValue);
		}

	}

}
