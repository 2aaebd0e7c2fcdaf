/*
 * Colours the outlines of an AI character when it is added to the scene: green when its owner is
 * on the player's team, red otherwise. Each skinned mesh material under the character gets the
 * "Toon/Lighted Outline" shader and a white base colour. It stops early, before InitAIParam, when
 * there is no context or no owner.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.AIObject.AICharactorController.ConcreteController.RenderController
{
    class AICharactorRenderControllerPool : TPoolClass<AICharactorRenderController>
    {
        public AICharactorRenderControllerPool()
            : base()
        {

        }
    }

    /// <summary>
    ///渲染控制actor
    /// </summary>
    class AICharactorRenderController : AbstructAICharactorController
    {
        public AICharactorRenderController()
        {
            
        }

        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<AICharactorRenderController>.Recycle(this);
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
                return;
            }
            bool isOwner = false;
            // The owner's TeamID is compared with the level's player team; any other team counts
            // as hostile and gets red.
            if (Context.GetContext().TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                isOwner = true;
            }
            InitAIParam(paramters);  
          
            Renderer[] renders = Context.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
            for(int i = 0;i < renders.Length;i++)
            {
                // Renderer.materials returns this renderer's own material instances, so the colour
                // changes below touch only this character.
                Material[] material = renders[i].materials;
                for(int j = 0;j< material.Length;j++)                
                {
                    material[j].shader = Shader.Find("Toon/Lighted Outline");
                    // The colours are only set when Shader.Find found the shader.
                    if (material[j].shader != null)
                    {
                        Color color = isOwner == false ? Color.red : Color.green;
                        material[j].SetColor("_OutlineColor", color);
                        material[j].SetColor("_Color", Color.white);
                    }
                }
            }
        }


    }
}
