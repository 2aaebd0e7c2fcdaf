/*
 * Provides a pooled factory for DamageLUATransmitAICharactor: AutoCreate takes an instance from
 * the generic pool and initialises it with the static data, game object and cache pool before
 * returning it.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using selneRo.Project.Assets.Scripts.LevelScript;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    class DamageLUATransmitAICharactorPool : TPoolClass<DamageLUATransmitAICharactor>
    {
        #region function


        public static DamageLUATransmitAICharactor AutoCreate(AICharactorData staticData, GameObject gameObject, GameObjectCachPool gameObjectPool)
        {
            // Init runs on every call because the pooled instance may carry state from an earlier
            // use.
            DamageLUATransmitAICharactor aiCharactor = TPoolClass<DamageLUATransmitAICharactor>.AutoCreate();
            aiCharactor.Init(staticData, gameObject, gameObjectPool);
            return aiCharactor;
        }
        #endregion


    }
}
