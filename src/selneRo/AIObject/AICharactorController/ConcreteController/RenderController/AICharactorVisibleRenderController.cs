/*
 * Hides summoned units that are not on the player's team. When the unit is added to the scene, the
 * owner's team is compared with the level's player team. For any other team, every Renderer under
 * the unit is disabled.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameUtility.Helper;
using xGameUtility;

namespace selneRo.AIObject.AICharactorController.ConcreteController.RenderController
{
    /// <summary>
    /// Instances go back into this pool when Dispose is called with recycling requested.
    /// </summary>
    class AICharactorVisibleRenderControllerPool : TPoolClass<AICharactorVisibleRenderController>
    {
        public AICharactorVisibleRenderControllerPool()
            : base()
        {

        }
    }

    /// <summary>
    ///根据敌我显隐显示
    /// </summary>
    class AICharactorVisibleRenderController : AbstructAICharactorController
    {
        public AICharactorVisibleRenderController()
        {
            
        }

        public override void Dispose(bool bShouldRecycle)
        {
            // The base always gets false; the pooled recycle happens only here, once.
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<AICharactorVisibleRenderController>.Recycle(this);
            }
        }

        public override void OnAddToSecne(SummonInstAIAddToSceneParam paramters)
        {
            if (Context == null)
            {
                return;
            }
            //使用者不存在
            if (Context.GetContext() == null)
            {
                // Without an owner there is no team to compare, so the renderers stay as they are.
                return;
            }
            bool isOwner = false;
            if (Context.GetContext().TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                isOwner = true;
            }
            // InitAIParam runs only after both null checks pass.
            InitAIParam(paramters);

            //AI队伍
            if (!isOwner)
            {
                // Renderers are only disabled here, never enabled again.
                foreach (Renderer render in Context.transform.GetComponentsInChildren<Renderer>())
                {
                    render.enabled = false;
                }
            }                   
        }
    }
}
