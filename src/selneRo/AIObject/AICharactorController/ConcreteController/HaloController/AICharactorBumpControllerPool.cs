/*
 * Pool type for AICharactorBumpController, which the controller manager takes through TPoolClass
 * AutoCreate when the static effect type is AIEffect_Bump.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameEngine.Charactor;
using xGameUtility;

namespace selneRo.AIObject.AICharactorController.ConcreteController.HaloController
{
    internal class AICharactorBumpControllerPool : TPoolClass<AICharactorBumpController>
    {
        public AICharactorBumpControllerPool()
            : base()
        {

        }
    }

}
