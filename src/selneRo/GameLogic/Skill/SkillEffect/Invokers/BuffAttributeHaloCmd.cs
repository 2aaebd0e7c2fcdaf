/*
 * Turns one skill effect into buffs. It first checks that a raiser exists. It then adds the
 * effect's buff to at most MaxCounter targets, taken from the front of the target list. Each buff
 * names the raiser as source and the target as receiver. The base invoker's completion runs last.
 */
using System;

namespace selneRo.GameLogic.Skill.SkillEffect.Invokers
{
    using selneRo.Project.Assets.Scripts.DataManager;
    using xGameUtility;
    using xGameData.Charactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
    using xGameData.SkillEffect;
    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;

    internal class BuffAttributeHaloCmd : AutoSkillEffectInvokerCmd<BuffAttributeHaloCmd>
    {
        public BuffAttributeHaloCmd()
        {
        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                DevDebug.Log("No target find");
                return false;
            }
            // With 5 targets and MaxCounter 3, only the first three get a buff. A MaxCounter of 0
            // or less adds none but still reaches the base call.
            int length = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int counter = 0
                ; counter < length
                ; ++counter)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[counter].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);

            }

            return base._CmplEffect(data, param);
        }

    }


}
