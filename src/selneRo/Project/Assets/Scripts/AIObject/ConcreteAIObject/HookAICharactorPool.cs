/*
 * Supplies pooled HookAICharactor instances. AutoCreate takes an instance from the typed pool and
 * calls Init with the static data, game object and game object cache pool before handing it back.
 */
using UnityEngine;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameUtility.Helper;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
	internal class HookAICharactorPool : TPoolClass<HookAICharactor>
	{
		/// <summary>
		/// Init runs on every instance handed out, so callers get it already bound to the given
		/// data and objects.
		/// </summary>
		public static HookAICharactor AutoCreate(AICharactorData staticData, GameObject gameObject, GameObjectCachPool gameObjectPool)
		{
			HookAICharactor obj = TPoolClass<HookAICharactor>.AutoCreate();
			obj.Init(staticData, gameObject, gameObjectPool);
			return obj;
		}
	}
}
