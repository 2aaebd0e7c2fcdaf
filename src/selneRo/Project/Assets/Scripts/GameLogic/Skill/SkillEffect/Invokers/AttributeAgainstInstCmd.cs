/*
 * Deals damage to each of the first MaxCounter targets equal to a percent of one of that target's
 * own attributes, with the attribute id in PART_0 and the percent in PART_1. The amount is sent
 * through CombatStrategy.RequestDamage as skill AP damage, not written straight to the attribute.
 * So the chosen attribute only sizes the hit and need not be HP. Process is a separate static
 * entry point for a damage info that already carries its amount.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript;
using xGameUtility;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    // 即时技能的效果
    internal class AttributeAgainstInstCmd : AutoSkillEffectInvokerCmd<AttributeAgainstInstCmd>
    {
        public AttributeAgainstInstCmd() { }

        /// <summary>
        /// Returns whatever ProcessRealDamage returns for this info.
        /// </summary>
        public static bool Process(LevelUtility.DamageInfo info)
        {
            // Passes the damage already stored in info on as the real damage amount.
            return RealDamageInstEffectCmd.ProcessRealDamage(info, info.iDamage);
        }

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (null == param.raiser)
                throw new System.ArgumentNullException("Need raise DynamicActor got null");

            if (param.listTarget.Count <= 0)
                return false;

            // Capped by list size and MaxCounter, e.g. 6 targets with MaxCounter 4 touches indices
            // 0 to 3. A MaxCounter of zero or less sends no damage, yet base._CmplEffect still
            // runs.
            int targetcount = Math.Min(param.listTarget.Count, data.MaxCounter);

            for (int i = 0; i < targetcount; i++)
            {
                int restoreval = 0;
                // The parameters are read again on each pass but are the same for every target.
                int attributeType = data.GetParam((int)xGameData.SkillEffect.SkillEffectDataDefine.EInstanceEffectParam.PART_0);
                int convertvalue = data.GetParam((int)xGameData.SkillEffect.SkillEffectDataDefine.EInstanceEffectParam.PART_1);

                DynamicCharactor target = param.listTarget[i];
                int iCurrentValue = 0;
                // A missing attribute returns false at once, so later targets are skipped and
                // base._CmplEffect is not called.
                if (!target.DynamicData.GetValue(attributeType, out iCurrentValue))
                {
                    DevDebug.LogError("Can not get actor attribute value. ");
                    return false;
                }

                // Integer percent, rounded toward zero, e.g. 1234 at 15 gives 185.
                restoreval = (iCurrentValue * convertvalue) / 100;
                // 发送伤害 

                LevelUtility.DamageInfo info = TEventArgs<LevelUtility.DamageInfo>.AutoCreate();

                info.iAttackID = param.raiser.InstanceID;
                int attributeValue = (int)EATTRIBUTE.DATA_iDefultCopyID;
                param.raiser.DynamicData.GetValue((int)xGameData.Charactor.CharactorDataDefine.EACTORDATA.ACTOR_DATA_IABILITYTYPE, out attributeValue);
                info.iAttackTeamID = param.raiser.TeamID;
                info.eAttackerType = (int)param.raiser.staticData.RoleType;

                // The defender is the target itself, so the damage is based on the defender's own
                // attribute.
                info.iDefencerID = target.InstanceID;
                attributeValue = (int)EATTRIBUTE.DATA_iDefultCopyID;
                target.DynamicData.GetValue((int)xGameData.Charactor.CharactorDataDefine.EACTORDATA.ACTOR_DATA_IABILITYTYPE, out attributeValue);
                info.iDefencerTeamID = target.TeamID;
                info.eDefencerType = (int)target.staticData.RoleType;

                info.eSourceType = LevelUtility.EDamageSourceType.EDST_SKILL;
                // Unlike the HP path in the absorb effect, this also records param.SkillSourceType
                // as the source skill id.
                info.iSourceSkillID = param.SkillSourceType;

                info.iSourceID = data.ID;
                info.iDamage = restoreval;
                info.eSourceIDType = LevelUtility.EDamageType.AP_DAMAGE;

                // One damage request is sent per target, in list order, before the next target's
                // attribute is read.
                xGameUtility.TSingleton<CombatStrategy>.GetInstance().RequestDamage(info);

            }

            // Reached only when every capped target had the attribute.
            return base._CmplEffect(data, param);
        }
    }
}
