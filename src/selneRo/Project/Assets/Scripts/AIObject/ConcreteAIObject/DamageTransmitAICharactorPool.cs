/*
 * Supplies initialized DamageTransmitAICharactor instances: AutoCreate takes one from the typed
 * pool, runs Init with the static data, game object and cache pool, then returns it.
 */
using xGameUtility;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using UnityEngine;
using xGameEngine.MemCache.GameObjectCachePool;

namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    class DamageTransmitAICharactorPool : TPoolClass<DamageTransmitAICharactor>
    {
        public static DamageTransmitAICharactor AutoCreate(AICharactorData staticData,GameObject gameObject,GameObjectCachPool gameObjectPool)
        {
            DamageTransmitAICharactor obj = TPoolClass<DamageTransmitAICharactor>.AutoCreate();

            obj.Init(staticData,gameObject,gameObjectPool);

            return obj;
        }
    }
}
