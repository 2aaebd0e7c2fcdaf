/*
 * Cuts the remaining cooldown of skills on up to MaxCounter targets, falling back to the raiser
 * when no target was given. For each target, every key in its static extra data is gathered into a
 * reused list, treated as a skill ID and looked up as a skill model. The cut is either a fixed
 * amount or a percentage of the current cooldown. It applies either to every found skill or only
 * to those whose IDs are listed in params 3 to 9.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameEngine.FX;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class ModifiySkillCdTimeCmd : AutoSkillEffectInvokerCmd<ModifiySkillCdTimeCmd>
    {

        /// <summary>
        /// Scratch buffer reused across calls to hold one target's key list. It is cleared before
        /// and after each target so no keys carry over.
        /// </summary>
        List<int> m_listTmp = new List<int>();

        /// <summary>
        /// 是否要调用
        /// </summary>
        /// <param name="data"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        protected override bool _ShouldInvoker(xGameData.SkillEffect.SkillEffectData data, DataManager.SkillParam param)
        {
            // No precondition check: this effect always runs.
            return true;
        }


        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                // The raiser is appended to the caller's own target list, so the caller sees it
                // there afterwards.
                param.listTarget.Add(param.raiser);
            }


            int maxcount = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int i = 0; i < maxcount; i++)
            {
                m_listTmp.Clear();

                // The predicate accepts every entry, so all keys are collected.
                param.listTarget[i].staticData.GetKeyExtraDataByFun(value =>
                {
                    return true;
                }, m_listTmp);

                for (int j = 0; j < m_listTmp.Count; j++)
                {
                    int skillcdid = m_listTmp[j];
                    Actor.HeroSkillModel skillModel = param.listTarget[i].GetSkillModelBySkillID(skillcdid);
                 
                    // Keys with no matching skill model on this target are skipped.
                    if (skillModel != null)
                    {
                        float cd = 0.0f;
                        // Param 1 picks the amount. With 1, cd is param 2 divided by 1000, so 1500
                        // gives 1.5. With 2, cd is param 2 percent of the current cdTime, so 20 on
                        // 8 gives 1.6. Any other value leaves cd at 0 and changes nothing.
                        if (data.GetParam(1) == 1)
                        {
                            cd = data.GetParam(2) / 1000.0f;
                        }
                        else if (data.GetParam(1) == 2)
                        {
                            cd = data.GetParam(2) / 100.0f * skillModel.cdTime;
                        }

                        if (data.GetParam(0) == 1)
                        {
                            // Mode 1 (param 0) cuts every found skill, clamping at 0 so cdTime
                            // never goes negative.
                            if (skillModel.cdTime>=cd)
                            {
                                skillModel.cdTime  -= cd ;
                            }
                            else
                            {
                                skillModel.cdTime = 0;
                            }
                        }
                        else  if (data.GetParam(0) == 2)  /// 减cd
                        {
                            // Mode 2 cuts only skills whose ID appears in params 3 to 9, with the
                            // same clamp. An ID listed twice is cut twice.
                            for (int index = 3; index < 10; index++)//0-2为固定参数
                            {
                                if (data.GetParam(index) == skillcdid)
                                {
                                    if (skillModel.cdTime >= cd)
                                    {
                                        skillModel.cdTime -= cd;
                                    }
                                    else
                                    {
                                        skillModel.cdTime = 0;
                                    }
               
                                }
                            }                           
                        }
                    }
                }
                m_listTmp.Clear();
            }
            return base._CmplEffect(data, param);
        }    

    }
}
