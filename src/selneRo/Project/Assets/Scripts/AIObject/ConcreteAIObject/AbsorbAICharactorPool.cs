/*
 * Pooled factory for absorb-effect AI objects: AutoCreate takes an instance from the generic
 * TPoolClass pool and runs Init with the given static data, scene object and cache pool before
 * returning it.
 */
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameUtility;
using xGameEngine.MemCache.GameObjectCachePool;

namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    class AbsorbAICharactorPool : TPoolClass<AbsorbAICharactor>
    {
        public AbsorbAICharactorPool()
            :base()
        {
        }

        public static AbsorbAICharactor AutoCreate(AICharactorData staticData, UnityEngine.GameObject gameObject, GameObjectCachPool gameObjectPool)
        {
            AbsorbAICharactor obj = TPoolClass<AbsorbAICharactor>.AutoCreate();
            obj.Init(staticData, gameObject, gameObjectPool);
            return obj;
        }
    }
}
