/*
 * Defines a plain skill-id and cooldown pair and a pool for hero skill models. The pool's
 * AutoCreate takes an instance from the pooled base class and initializes it before returning it.
 */
using System;
using selneRo.GameLogic.ConcreteCharactor.CharactorFactory.ConcreteCreator;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;


namespace selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor
{
    public class HeroSkillCD
    {
        public int SkillID = 0;

        public float SkillCDT = 0;
    }


    class HeroSkillModelPool : TPoolClass<HeroSkillModel>
    {
        public static HeroSkillModel AutoCreate(int skID, Int32 index, DynamicCharactor context)
        {
            // The instance may be a reused one, so Init must set every field that depends on the
            // skill, index and owner.
            HeroSkillModel aistate = AutoCreate();
            aistate.Init(skID, index, context);
            return aistate;
        }
    }

}
