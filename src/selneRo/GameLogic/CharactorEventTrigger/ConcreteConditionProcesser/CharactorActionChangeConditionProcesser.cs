/*
 * Supplies condition source values for action-change events. It reads the sending character's
 * static and dynamic data, the new action status from ChangeActionArgs, or buff and tag overlay
 * counts from the base class helpers. If sender or args has the wrong type, -1 is returned for
 * every source type.
 */
using UnityEngine;
using System;
using selneRo;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.TriggerEvent;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.GameLogic.CharactorEventTrigger.ConcreteConditionProcesser
{
    class CharactorActionChangeConditionProcesser : CharactorTirggerConditionProcesser
    {
        protected override int _GetSourceValue(TriggerConditionData conditionData, object sender, System.EventArgs args, DynamicCharactor context)
        {
            DynamicCharactor disPlayCharactor = sender as DynamicCharactor;
            if (disPlayCharactor == null)
            {
                return -1;
            }
            // The args must be ChangeActionArgs even for source types that never read them, so a
            // TeamID condition still gets -1 when the args differ.
            var dd = args as ChangeActionArgs;
            if (dd == null)
            {
                return -1;
            }
            if (conditionData.SourceType == TriggerConditionSourceType.SourceType)
            {
                return (int)(disPlayCharactor).staticData.RoleType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DisPlayCharactorID)
            {
                return disPlayCharactor.InstanceID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DisPlayCharactor_TeamID)
            {
                return disPlayCharactor.TeamID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DisPlayCharactor_SelfDefineValue)
            {
                // Here SourceValue is a slot index into the character's dynamic data, not a value
                // to compare against. Whatever GetValue writes to the out parameter is returned.
                int valueIndex = conditionData.SourceValue;
                int value = 0;
                disPlayCharactor.DynamicData.GetValue(valueIndex, out value);
                return value;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.ActionType)
            {
                // actionStatus is returned as it is, so conditions compare it with raw action
                // status numbers.
                return dd.actionStatus;
            }            
            else if(conditionData.SourceType == TriggerConditionSourceType.CharactorBuffOverlay)
            {
                // For both overlay source types, SourceValue is passed as the buff or tag key to
                // look up on the sending character.
                return _GetCharactorBuffOverlay(disPlayCharactor, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.CharactorTagOverlay)
            {
                return _GetCharactorTagOverlay(disPlayCharactor, conditionData.SourceValue);
            }
            // disPlayCharactor is the same object as sender, so the common lookup sees the same
            // character the other branches used.
            return _GetCommonSourcValue(conditionData, disPlayCharactor, args);
        }

        public CharactorActionChangeConditionProcesser()
            : base()
        {
        }
    }
}
