/*
 * Builds an ItemUnit from a drop ID. It reads the BattleProp data, takes a pooled model
 * "Hero/{strMdl}" placed at bornPos, and uses spwanPos as the flight target. It returns null when
 * either the data or the model is missing.
 */
namespace selneRo.GameLogic.ItemUnit
{
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
    using xGameEngine.MemCache.GameObjectCachePool;
    using xGameUtility;

    public class ItemUnitCreator
    {
        public static int sInstance;

        public static ItemUnit CreateItemUnit(int dropID, int teamID,Vector3 spwanPos, Vector3 bornPos, int iInstanceId = -1)
        {

            GameObjectCachPool cachePool = null;

            BattleProp data = TSingleton<Project.Assets.Scripts.Prop.GameProp.ConcreteProp.BattlePropManager>.GetInstance().GetData(dropID);
            if (data == null)
            {
                return null;
            }
            GameObject gameObject = TSingleton<GameObjectCacheMgr>.GetInstance().GetPoolObject(string.Format("Hero/{0}", data.strMdl), bornPos, out cachePool, true) as GameObject;//设置了生成的初始位置
            if (null == gameObject)
            {
                return null;
            }

            // A negative iInstanceId means the ID is drawn from the static counter, which is
            // post-incremented so each generated unit gets the next value. ItemUnitMgr.AddItemUnit
            // later refuses any unit whose ID is already registered.
            if (iInstanceId < 0)
                return new ItemUnit(gameObject, dropID, teamID, sInstance++, spwanPos);
            else
            {
                DevDebug.Log("The  spwanPos = " + spwanPos + "  bornPos = " + bornPos);
                return new ItemUnit(gameObject,dropID,teamID, iInstanceId,spwanPos);
            }
        }
    }
}
