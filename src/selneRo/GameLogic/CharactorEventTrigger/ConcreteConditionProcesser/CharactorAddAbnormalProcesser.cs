/*
 * Supplies condition source values for abnormal-status events. The sender is treated as the
 * defender and the args' AttackID as the attacker. Both characters must pass
 * CharactorHelper.IsValid, and the args must be AddAbnormalArgs, before any source type is read,
 * otherwise -1 is returned. Damage source types are reused here to expose the abnormal kind and
 * its maximum time.
 */
using UnityEngine;
using System;
using selneRo;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.TriggerEvent;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.GameLogic.CharactorEventTrigger.ConcreteConditionProcesser
{
    class CharactorAddAbnormalProcesser : CharactorTirggerConditionProcesser
    {
        protected override int _GetSourceValue(TriggerConditionData conditionData, object sender, System.EventArgs args, DynamicCharactor context)
        {
            AddAbnormalArgs abnormalArgs = args as AddAbnormalArgs;
            if (abnormalArgs == null)
            {
                return -1;
            }
            var targetCharactor = sender as DynamicCharactor;
            // Both validity checks run before the source type is inspected, so even a
            // defender-only source type returns -1 when the attacker cannot be found.
            if (!CharactorHelper.IsValid(targetCharactor))
            {
                return -1;
            }
            var attacker = DynamicCharactorMgr.GetInstance().FindCharactor(abnormalArgs.AttackID);
            if (!CharactorHelper.IsValid(attacker))
            {
                return -1;
            }
            if (conditionData.SourceType == TriggerConditionSourceType.AttackerType)
            {
                return (int)attacker.staticData.RoleType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerID)
            {
                // This returns the ID from the args and does not read it from the looked-up
                // attacker, although the lookup succeeded with that same ID.
                return abnormalArgs.AttackID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerTeamID)
            {
                return attacker.TeamID;
            }            
            else if (conditionData.SourceType == TriggerConditionSourceType.DefendType)
            {
                return (int)targetCharactor.staticData.RoleType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DefendID)
            {
                return targetCharactor.InstanceID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DefenderTeamID)
            {
                return targetCharactor.TeamID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DamageOriginID)
            {
                // DamageOriginID yields the abnormal kind as an int. Under DamageRealValue the
                // cast truncates fMaxTime toward zero, so 2.9 becomes 2.
                return (int)abnormalArgs.Abnormal;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DamageRealValue)
            {
                return (int)abnormalArgs.fMaxTime;
            }            
            // Any other source type goes to the base class's common lookup with the original
            // sender and args.
            return _GetCommonSourcValue(conditionData, sender, args);
        }

        public CharactorAddAbnormalProcesser()
            : base()
        {
        }
    }
}
