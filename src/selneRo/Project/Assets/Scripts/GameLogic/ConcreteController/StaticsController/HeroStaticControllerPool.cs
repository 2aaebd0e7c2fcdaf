/*
 * Declares the pool that recycles HeroStaticController instances and a small mutable record
 * pairing a skill id with an accumulated time and a state flag.
 */
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;


using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor.ConcreteCharactor;
using DynamicCharactor = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor;
using DynamicCharactorCombatData = xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorCombatData;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.DataManager.Item;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
	internal class HeroStaticControllerPool : TPoolClass<HeroStaticController> { } 
	
	public class SkillLevelUpTime
	{
		/// <summary>
		/// -1 marks an empty record with no skill; SkillClear restores this value.
		/// </summary>
		public int Pskillid = -1;
		public float Pskilltime;
		public bool Pstate ;

		public SkillLevelUpTime(int skillid, float skilltime,bool state)
		{
			Pskillid = skillid;
			Pskilltime = skilltime;
			Pstate = state;
		}
		
		
		/// <summary>
		/// Adds to the stored time; a negative argument reduces it.
		/// </summary>
		public void AddTime(float time)
		{
			Pskilltime += time;
		}

		/// <summary>
		/// Puts the record back in the empty state (id -1, time 0, flag false) so the same instance
		/// can be reused.
		/// </summary>
		public void SkillClear()
		{
			Pskillid = -1;
			Pskilltime = 0;
			Pstate = false;
		}
	}
}
