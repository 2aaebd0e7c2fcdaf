/*
 * Network controller for building-type characters. It keeps the base class's pooled lifecycle and
 * listener wiring, but its Update returns at once, so buildings send no periodic position, heading
 * or visibility messages. The pool helper runs Init only when asked, which loads the sync interval
 * and angle step from the combat globals.
 */
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameData.Charactor;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController;
using UnityEngine.Events;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.NetController
{
    public class BuildingNetControllerPool : xGameUtility.TPoolClass<BuildingNetController>
	{
		public static BuildingNetController AutoCreate(bool bInit)
		{
            BuildingNetController bc = xGameUtility.TPoolClass<BuildingNetController>.AutoCreate();
			if(bInit)
			{
				bc.Init();
			}
			return bc;
		}
	}
    /// <summary>
    /// BUILDING角色控制器
    /// </summary>
    public class BuildingNetController : CharactorNetController
    {
		public BuildingNetController()
		{
				
		}
        //刷新位置
        public override int Update(float fElpaseTime)
        {
            // The base Update is not called, which skips all of its periodic sync messages for
            // buildings.
            return 0;
        }
        //销毁自己
        public override void Dispose(bool bShouldRecycle)
        {
            // Passing false stops the base from recycling this object into its own pool. The
            // object goes back to the pool for this type below.
            base.Dispose(false);
            if (bShouldRecycle)
            {
                xGameUtility.TPoolClass<BuildingNetController>.Recycle(this);
            }
        }
    }
}
