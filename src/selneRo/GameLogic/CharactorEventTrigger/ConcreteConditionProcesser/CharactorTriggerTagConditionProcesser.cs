/*
 * Supplies the source value for conditions on a tag-count change, reading the sender as the
 * character and TagCountChangeArgs for the counts. The Raiser* types and the buff stack count read
 * the sender, the tag delta comes from the arguments, and other types fall to the shared fallback.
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
    class CharactorTriggerTagConditionProcesser : CharactorTirggerConditionProcesser
    {
        public CharactorTriggerTagConditionProcesser()
        {

        }

        protected override int _GetSourceValue(TriggerConditionData conditionData, object sender, EventArgs args, Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor context)
        {
            // The argument type is checked before the sender, and either failure yields -1
            // whatever the source type.
            TagCountChangeArgs args_ = args as TagCountChangeArgs;
            if (args_ == null)
            {
                return -1;
            }

            DynamicCharactor source = sender as DynamicCharactor;
            if (source == null)
            {
                return -1;
            }

            if (conditionData.SourceType == TriggerConditionSourceType.RaiserType)
            {
                return (int)source.staticData.RoleType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.RaiserMid)
            {
                return source.InstanceID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.RaiserTeamType)
            {
                return source.TeamID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.RaiserSpecialAttribute)
            {
                // SourceValue is the index of the dynamic attribute to read, not a value to
                // compare.
                int iIndex = conditionData.SourceValue;
                int iValue = 0;
                source.DynamicData.GetValue(iIndex, out iValue);
                return iValue;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.TagStackOverlayDelta)
            {
                // The change in the tag count: the new count less the old one, so a growth by one
                // gives 1.
                return args_.CurrentTagCount - args_.LastTagCount;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.RaiserBuffStackCount)
            {
                // SourceValue is the buff ID here, and a sender without that effect gives 0.
                return _GetCharactorBuffOverlay(source, conditionData.SourceValue);
            }
            // Agent* types are not handled for this event, so they reach the fallback and give -1.
            return _GetCommonSourcValue(conditionData, sender, args);
        }
    }
}
