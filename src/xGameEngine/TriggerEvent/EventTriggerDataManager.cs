/*
 * Supplies the per-row parse, turning one RECORD node into a TriggerData; the rest of the table
 * handling comes from the base class.
 */
using System.Xml;
using xGameData.TriggerEvent;
using xGameUtility.Helper;

namespace xGameEngine.TriggerEvent
{
    /// <summary>
    /// The event trigger table (configs/EventTrigger) and a level's extra table that overrides it
    /// by id. A RECORD carries ID, TriggerEvent and Params ("1;2;3"), with Condition and Action
    /// child elements whose attributes are the fields of TriggerConditionData and TriggerAction.
    /// </summary>
    public class EventTriggerDataManager : TriggerTableManager<EventTriggerDataManager, TriggerData>
    {
        public EventTriggerDataManager() : base("EventTrigger")
        {
        }

        protected override TriggerData _Read(XmlNode node)
        {
            TriggerData data = new TriggerData();
            data.ID = XMLDataHelper.Parse(node, "ID", 0);
            // The raw integer is cast as is; a number outside the enum's members is kept rather
            // than rejected.
            data.TriggerEvent = (TriggerDefine.TriggerEvent)XMLDataHelper.Parse(node, "TriggerEvent", 0);
            data.Params = _IntList(node, "Params");
            // Children are read in document order, which becomes the order in which _OnEvent
            // checks conditions, stopping at the first that fails, and runs actions; elements with
            // other names are ignored.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "Condition")
                {
                    TriggerConditionData condition = new TriggerConditionData();
                    condition.SourceType = (TriggerConditionSourceType)XMLDataHelper.Parse(child, "SourceType", 0);
                    condition.SourceValue = XMLDataHelper.Parse(child, "SourceValue", 0);
                    condition.CompareType = (TriggerDefine.TriggerConditionCompareType)XMLDataHelper.Parse(child, "CompareType", 0);
                    condition.TargetType = (TriggerDefine.TriggerConditionTargetType)XMLDataHelper.Parse(child, "TargetType", 0);
                    condition.TargetValue = XMLDataHelper.Parse(child, "TargetValue", 0);
                    // A row may carry any number of Condition elements, and all of them must pass
                    // for its actions to run.
                    data.Conditions.Add(condition);
                }
                else if (child.Name == "Action")
                {
                    TriggerAction action = new TriggerAction();
                    action.ActionType = (TriggerDefine.TriggerActionType)XMLDataHelper.Parse(child, "ActionType", 0);
                    action.TargetType = (TriggerDefine.TriggerActionTargetType)XMLDataHelper.Parse(child, "TargetType", 0);
                    action.ActionParam = XMLDataHelper.Parse(child, "ActionParam", 0);
                    // An action whose processer is missing is skipped when the trigger runs, not
                    // here.
                    data.Actions.Add(action);
                }
            }
            return data;
        }
    }
}
