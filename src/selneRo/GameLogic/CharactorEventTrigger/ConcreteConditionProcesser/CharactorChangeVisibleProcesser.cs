/*
 * Turns a visibility-change event into one integer for a trigger condition, chosen by the
 * condition's SourceType. The args are checked first, then whether the mask changed, then the
 * sender, and any failed check returns -1. Source types not handled here fall through to the base
 * class's common lookup, which receives the original sender and args.
 */
using UnityEngine;
using System;
using selneRo;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.TriggerEvent;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.GameLogic.CharactorEventTrigger.ConcreteConditionProcesser
{
    /// <summary>
    /// Reads condition values for a visibility change. Events where the mask did not actually
    /// change are treated as invalid and return -1 for every source type.
    /// </summary>
    class CharactorChangeVisibleProcesser : CharactorTirggerConditionProcesser
    {
        protected override int _GetSourceValue(TriggerConditionData conditionData, object sender, System.EventArgs args, DynamicCharactor context)
        {
            // The args must be a VisibleChangeEvent because the change check and both mask source
            // types read from it. Any other type returns -1 before the sender is looked at.
            var arg = args as VisibleChangeEvent;
            if (arg == null)
            {
                return -1;
            }
            // This check comes before the sender check, so a no-op change never reaches any
            // lookup.
            if (arg.CurVisbleMaskValue == arg.LastVisbleMaskValue)
            {
                return -1;
            }
            DynamicCharactor disPlayCharactor = sender as DynamicCharactor;
            if (disPlayCharactor == null)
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
                // Here SourceValue is an index into the character's own dynamic data, not a value
                // to compare against. The result is whatever GetValue writes to value.
                int valueIndex = conditionData.SourceValue;
                int value = 0;
                disPlayCharactor.DynamicData.GetValue(valueIndex, out value);
                return value;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.CurVisibleMask)
            {
                // Both masks are returned as the raw integers from the event, so a change from 2
                // to 6 gives 6 here and 2 for LastVisibleMask.
                return arg.CurVisbleMaskValue;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.LastVisibleMask)
            {
                return arg.LastVisbleMaskValue;
            }
            return _GetCommonSourcValue(conditionData, sender, args);
        }

        public CharactorChangeVisibleProcesser() : base()
        {
        }
    }
}
