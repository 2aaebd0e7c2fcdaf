/*
 * Supplies the source value for conditions on a miss event using only the sender, which must be a
 * DynamicCharactor. The event arguments are not read except by the shared fallback, and the Agent*
 * source types all resolve against the sender itself with no lookup by ID.
 */
using System;
using xGameEngine.TriggerEvent;
using xGameData.TriggerEvent;
using static xGameData.TriggerEvent.TriggerDefine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.GameLogic.CharactorTriggerTag;
namespace selneRo.GameLogic.CharactorEventTrigger.ConcreteConditionProcesser
{
    class CharactorMissConditionProcesser : CharactorTirggerConditionProcesser
    {
        public CharactorMissConditionProcesser()
        {

        }

        protected override int _GetSourceValue(TriggerConditionData conditionData, object sender, EventArgs args, DynamicCharactor context)
        {
            DynamicCharactor source = sender as DynamicCharactor;
            if (source == null)
            {
                // A sender of any other type yields -1 before PassedValue can be reached.
                return -1;
            }

            if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserType)
            {
                return (int)source.staticData.RoleType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserMid)
            {
                return source.InstanceID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserTeamType)
            {
                return source.TeamID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserSpecialAttribute)
            {
                // In this branch and the ones below, SourceValue names the attribute index, buff
                // ID or tag ID rather than being compared.
                int iIndex = conditionData.SourceValue;
                int iValue = 0;
                source.DynamicData.GetValue(iIndex, out iValue);
                return iValue;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserBuffStackCount)
            {
                return _GetCharactorBuffOverlay(source, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserTagStackOverlay)
            {
                return _GetCharactorTagOverlay(source, conditionData.SourceValue);
            }

            // Raiser* and other types not listed above resolve to -1 here, except PassedValue,
            // which returns SourceValue.
            return _GetCommonSourcValue(conditionData, sender, args);
        }
    }
}
