/*
 * Every half second, scans scene objects within the character's collider radius plus sight range,
 * and asks the combat strategy to let the character pick each one that is in sight. A refused pick
 * raises a can't-pick event that names the object. Context must be set before Enable is true,
 * because Update reads it without a null check.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController
{
	using System.IO;
	using selneRo.GameLogic.Others.SceneMgr;
	using selneRo.Project.Assets.Scripts.DataManager;
	using selneRo.Project.Assets.Scripts.GameLogic.Helper;
	using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
	using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
	using selneRo.Project.Assets.Scripts.LevelScript;
	using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
	using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
	using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
	using xGameEngine.Charactor;
	using xGameData.Charactor;
	using xGameUtility;
	using xGameUtility.TFSM;

	public class ChestPickActionController  : TPoolClass<ChestPickActionController>, IClear, IDisposable2, IController<DynamicCharactor>
	{
		private SceneMgr.TActorFilterFun m_ActorFun;
		private float resetTime=0f;
		
		public ChestPickActionController(){}
		
		#region FILEIO
		public void Save(BinaryWriter bw)
		{
		}
		public bool Load(BinaryReader br)
		{
			return true;
		}
		#endregion
		
		public DynamicCharactor Context 
		{
			get;
			set;
		}

		/// <summary>
		/// Returns 0 for objects it skips, 1 after a refused pick and -1 after an accepted one;
		/// this is the value handed back to ProcessNearObj.
		/// </summary>
		private int ActorFun(ObjInSceneNode obj)
		{	
			DynamicCharactor build = obj.GetDynamicCharactor();
			if(null==build)
			{
				return 0;
			}
			if(!Context.inSightRange(build))
			{
				return 0;
			}
			bool bIsPicked = TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestPickItem(build, Context);

			if(!bIsPicked)
			{
				TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAN_NOT_PICK_ITEM , build, null);
				return 1;
			}
			return -1;
		}	
				
		public int Update(float fElpaseTime)
		{
			if(!Enable)
			{
				return 0;
			}
			if(!Context.Alive.Value)
			{
				return 0;
			}
			// resetTime starts at 0, so the first enabled update scans at once.
			resetTime -=fElpaseTime;
			if(resetTime >0)
			{
				return 0;
			}
			
			if(null==m_ActorFun)
			{
				// Created once and reused, so each scan does not allocate a new delegate.
				m_ActorFun = new SceneMgr.TActorFilterFun(ActorFun);
			}
			float range = Context.colliderRaidus + Context.staticData.SightRange;
			TSingleton<SceneMgr>.GetInstance().ProcessNearObj(Context.transform.position, null, range, m_ActorFun);
			resetTime=0.5f;
			return 0;
		}
		public int FixedUpdate(float fElpaseTime){return 0;}

		public bool Enable {get;set;}
		public void onCVisible(bool bCVisible){}

		#region CLEAR
		public void Reset()
		{
		}
		
		public void Dispose(bool bShouldRecycle)
		{
			// Zeroed so that a recycled instance scans on its first update.
			resetTime = 0f;
			if(bShouldRecycle)
			{
				Recycle(this);
			}
		}
		
		public void Clear()
		{
		}
		#endregion
	}
}
