/*
 * Writes up to ten skill-ID slots in the extra data of up to MaxCounter targets, one slot per
 * effect parameter. Param N, when non-zero, replaces the value in slot N. Zero parameters leave
 * their slot alone, so this effect cannot set a slot to 0.
 */
using System;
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

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class ModifyHeroSkillEffectCmd : AutoSkillEffectInvokerCmd<ModifyHeroSkillEffectCmd>
    {
        

        /// <summary>
        /// 是否要调用
        /// </summary>
        /// <param name="data"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        protected override bool _ShouldInvoker(xGameData.SkillEffect.SkillEffectData data, DataManager.SkillParam param)
        {
            // The effect always runs.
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
                // With no targets nothing changes, and false is returned without the base call.
                return false;
            }

            int maxcount = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int i = 0; i < maxcount; i++)
            {
                for (int index = 0; index < 10; index++)
                {
                    if (data.GetParam(index) != 0)
                    {
                        _ChangeSkillId(param.listTarget[i], index, data.GetParam(index));
                    }
                }
            }

        
            return base._CmplEffect(data, param);
        }



        private void _ChangeSkillId(DynamicCharactor cur, int index, int value)
        {
            // The new value ignores the old one, and the result of the write is not checked.
            cur.ExtraData.ModifyCurrentValue(index, skillid => value);
        }
    }
}
