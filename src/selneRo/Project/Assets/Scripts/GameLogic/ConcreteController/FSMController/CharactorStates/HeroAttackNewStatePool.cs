/*
 * Declares the pool for HeroAttackNewState; it adds nothing, so creation and recycling go through
 * TPoolClass<HeroAttackNewState> itself.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Animation;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class HeroAttackNewStatePool : TPoolClass<HeroAttackNewState> { }
}
