/*
 * Supplies the source value for conditions on a successful skill use, with the sender as the
 * character and UseSkillSuccessArgs giving the skill ID and index. Agent* types read the sender,
 * while RaiserBuffStackCount and AgentRaiserDistance also read the owning character passed as
 * context. Process has already checked that context for null.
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
    class CharactorUseSkillSuccessCondition : CharactorTirggerConditionProcesser
    {
        public CharactorUseSkillSuccessCondition()
        {

        }

        protected override int _GetSourceValue(TriggerConditionData conditionData, object sender, EventArgs args, Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor context)
        {
            // Sender and arguments are both checked before any branch, so either mismatch yields
            // -1 even for PassedValue.
            DynamicCharactor source = sender as DynamicCharactor;
            if (source == null)
            {
                return -1;
            }

            UseSkillSuccessArgs info = args as UseSkillSuccessArgs;
            if (info == null)
            {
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
            else if (conditionData.SourceType == TriggerConditionSourceType.UserSKillID)
            {
                return info.SkillID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.UsedSKillIndex)
            {
                return info.SkillIndex;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserBuffStackCount)
            {
                // These two branches differ only in whose buffs are counted, the sender's here and
                // the owning character's in the next branch, each with SourceValue as the buff ID.
                return _GetCharactorBuffOverlay(source, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.RaiserBuffStackCount)
            {
                return _GetCharactorBuffOverlay(context, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserTagStackOverlay)
            {
                return _GetCharactorTagOverlay(source, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserDistance)
            {
                // When the sender is the owning character, the distance is 0 without reading
                // transforms; otherwise the float distance is truncated, so 2.9 becomes 2.
                if (source.InstanceID == context.InstanceID)
                {
                    return 0;
                }
                return (int)UnityEngine.Vector3.Distance(source.transform.position, context.transform.position);
            }

            // Remaining types, including Raiser* ones other than the buff count, resolve through
            // the shared PassedValue fallback or give -1.
            return _GetCommonSourcValue(conditionData, sender, args);
        }
    }
}
