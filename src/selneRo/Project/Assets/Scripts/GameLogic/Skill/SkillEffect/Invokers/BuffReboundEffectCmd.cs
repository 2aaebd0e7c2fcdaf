/*
 * Registers the effect as a buff on up to MaxCounter targets and, through Process, routes a hit's
 * damage into the AP damage path. Process only checks that the effect data exists. It then tags
 * the damage as AP and hands info.iDamage to DirectAPInstEffectCmd.ProcessAP, returning that
 * call's result.
 */
using System;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

using xGameData.Skill;
using xGameData.SkillEffect;
using xGameData.Charactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameUtility;


namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// 反击Buff，目前的功能就是添加一个AP技能的伤害，但是这个伤害不计入统计，首先这个伤害会首先计算，但是时如果免疫了伤害，那么将不计算这个伤害。逻辑和直接AP伤害类似
    /// </summary>
    /// 
    class BuffReboundEffectCmd : AutoSkillEffectInvokerCmd<BuffReboundEffectCmd>
    {
        public BuffReboundEffectCmd()
		{
		}

        public static bool Process(DamageInfo info)
        {
            SkillEffectData data = null;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                return false;
            }
            // The type is set on info before ProcessAP receives it. When the data lookup fails,
            // info is left untouched and false is returned.
            info.eSourceIDType = EDamageType.AP_DAMAGE;
            return DirectAPInstEffectCmd.ProcessAP(info, 0, info.iDamage, 0, 0);
            
        }

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            // There is no empty-target guard. With no targets, the loop is skipped and the base
            // result is returned; otherwise the first min(count, MaxCounter) targets are buffed.
            var maxTargetNum = Math.Min(param.listTarget.Count, data.MaxCounter);

            for (int i = 0; i < maxTargetNum; ++i)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, 
                    param.listTarget[i].InstanceID, param.SkillSourceType, param.SkillIntanceID);

                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);
            }

            return base._CmplEffect(data, param);
        }
    }
}
