/*
 * Builds one AI character's set of pooled controllers from its static data, then forwards the
 * scene-add parameter to each of them. Init must run only once Context is set, because the
 * selection reads Context.staticData. The render type, effect type, move type and collision range
 * type each decide whether a controller is added. The life and common target controllers are added
 * every time.
 */
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameUtility;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using selneRo.AIObject.AICharactorController.ConcreteController.RenderController;
using selneRo.AIObject.AICharactorController.ConcreteController.LifeController;
using selneRo.AIObject.AICharactorController.ConcreteController.HaloController;
using selneRo.AIObject.AICharactorController.ConcreteController.MoveController;
using selneRo.AIObject.AICharactorController.ConcreteController.CollisionController;

namespace selneRo.AIObject.AICharactorController.ConcreteController
{
    internal class AICharactorControllerMgr : TControllerManager<AICharactor>
    {
        public AICharactorControllerMgr():base()
        {
           
        }

        /// <summary>
        /// Walks m_listControllers in list order; entries that do not derive from
        /// AbstructAICharactorController fail the as-cast and are skipped without error.
        /// </summary>
        public void OnAddToSecne(SummonInstAIAddToSceneParam paramters)
        {
            for (int i = 0; i < m_listControllers.Count; ++i)
            {
                AbstructAICharactorController controller = m_listControllers[i] as AbstructAICharactorController;

                if (controller != null)
                {
                    controller.OnAddToSecne(paramters);
                }
            }
        }

        public void Init()
        {
            _InitControllers();
        }
    
        /// <summary>
        /// Each controller comes from its TPoolClass via AutoCreate. The collision controller, for
        /// one, returns itself to that pool in Dispose when asked to recycle.
        /// </summary>
        protected void _InitControllers()
        {        
            // Only Render_simple and Render_visible add a render controller; any other render type
            // leaves the character with none.
            if (this.Context.staticData.DifferTeamRenderType == AICharactorData.TeamRenderType.Render_simple)
            {
                AICharactorRenderController renderController = TPoolClass<AICharactorRenderController>.AutoCreate();
                AddController(renderController);
            }
            else if (this.Context.staticData.DifferTeamRenderType == AICharactorData.TeamRenderType.Render_visible)
            {
                AICharactorVisibleRenderController renderController = TPoolClass<AICharactorVisibleRenderController>.AutoCreate();
                AddController(renderController);
            }

            // The life controller is added regardless of static data.
            AICharactorLifeController lifeController = TPoolClass<AICharactorLifeController>.AutoCreate();

            AddController(lifeController);

            //添加halo控制器
            if (this.Context.staticData.IsHalo == AICharactorData.AIEffectType.AIEffect_Halo)
            {
                // IsHalo is compared as an AIEffectType, and the else-if chain adds at most one of
                // the halo, felted, destroy or bump controllers; any other value adds none of
                // them.
                AICharactorHaloController haloController = TPoolClass<AICharactorHaloController>.AutoCreate();
                AddController(haloController);
            }
            else if(this.Context.staticData.IsHalo == AICharactorData.AIEffectType.AIEffect_Felted)
            {
                AICharactorFeltedController feltedController = TPoolClass<AICharactorFeltedController>.AutoCreate();
                AddController(feltedController);
            }
            else if (this.Context.staticData.IsHalo == AICharactorData.AIEffectType.AIEffect_Destoryai)
            {
                AIDestoryAIController destoryController = TPoolClass<AIDestoryAIController>.AutoCreate();
                AddController(destoryController);
            }
            else if(this.Context.staticData.IsHalo == AICharactorData.AIEffectType.AIEffect_Bump)
            {
                AICharactorBumpController bumpController = TPoolClass<AICharactorBumpController>.AutoCreate();
                AddController(bumpController);
            }

            // The common target controller is added regardless of static data, ahead of the
            // optional move and collision controllers.
            AICommonTargetController findTargetController = TPoolClass<AICommonTargetController>.AutoCreate();
            AddController(findTargetController);

            //添加moveController
            if (this.Context.staticData.MoveType != (int)AICharactorControllerDefine.MoveType.MoveType_None && this.Context.staticData.MoveType != (int)AICharactorControllerDefine.MoveType.MoveType_KeepCollide)
            {
                // Reached only when MoveType is neither 0 (MoveType_None) nor 7
                // (MoveType_KeepCollide). For example, MoveType 1 gets a mover and 7 does not.
                AICharactorMoveController moveController = TPoolClass <AICharactorMoveController >.AutoCreate();
                AddController(moveController);
            }

            //添加collisionController
            if(this.Context.staticData.CollidType != AICharactorData.CollidRangeType.Range_Not)
            {              
                // Skipped when CollidType is Range_Not; the collision controller itself acts only
                // on Range_Circle and Range_Rectangle.
                AICharactorCollisionController collisionController = TPoolClass<AICharactorCollisionController>.AutoCreate();
                AddController(collisionController);
            }

        }
    }


}
