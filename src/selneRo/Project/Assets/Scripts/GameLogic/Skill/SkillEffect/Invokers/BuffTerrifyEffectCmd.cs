/*
 * Puts the terrify abnormal state and the matching buff on the first targets in the list, up to
 * MaxCounter. _CmplEffect throws without a raiser and returns false for an empty list. It does not
 * skip dead targets. For each chosen target it requests an ABL_TERRIFY abnormal through
 * AbnormalManager, carrying the raiser's instance ID, the effect's duration, its first three
 * parameters and the target's battle-run animation. It then adds buff data.ID through
 * CharactorBuffActionMgr.
 */
using System;

using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using xGameUtility;

using UnityEngine;
using xGameData.Charactor;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    internal class BuffTerrifyEffectCmd : AutoSkillEffectInvokerCmd<BuffTerrifyEffectCmd>
    {
        public BuffTerrifyEffectCmd() { }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            // Math.Min caps the loop, so MaxCounter 0 or less affects no one. With 5 targets and
            // MaxCounter 3, only the first three are hit, alive or not.
            int targetcount = Math.Min(param.listTarget.Count, data.MaxCounter);

            for (int i = 0; i < targetcount; i++)
            {
                LevelUtility.AddAbnormalArgs kArgs = TEventArgs<LevelUtility.AddAbnormalArgs>.AutoCreate();
                kArgs.buffEffect = SkillEffectDataDefine.EBuffEffectType.BUFF_TERRIFY;

                // ConsistTime is passed as the duration unchanged, with no millisecond conversion.
                kArgs.fMaxTime = data.ConsistTime;
                kArgs.Value1 = data.GetParam(0);
                kArgs.targetintance = param.raiser.InstanceID;
                kArgs.Value2 = data.GetParam(1);
                kArgs.Speed = data.GetParam(2);
                kArgs.AttackID = param.raiser.InstanceID;
                kArgs.skillparam = param;

                kArgs.animName = xGameUtility.TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(param.listTarget[i].staticData.RoleID, CharactorAnimType.AnimBattleRun, param.listTarget[i].AnimationIndex.Value);
                kArgs.Abnormal = AbnormalActionDefine.AbnormalType.ABL_TERRIFY;

                xGameUtility.TSingleton<AbnormalManager>.GetInstance().RequestAddAbnormal(param.listTarget[i], kArgs);

                BaseBuffParam kCreateParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[i].InstanceID, param.SkillSourceType, param.SkillIntanceID);

                // The buff is added after the abnormal request, keyed by the effect ID and by the
                // raiser's role type and team.
                xGameUtility.TSingleton<CharactorBuffActionMgr>.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, kCreateParam);
            }

            return base._CmplEffect(data, param);
        }
    }
}
