using System.Collections.Generic;

namespace xGameData.TriggerEvent
{
    /// <summary>
    /// One event trigger of the trigger table: the event it listens for, its parameters, and the
    /// conditions that must all hold before its actions run.
    /// </summary>
    public class TriggerData
    {
        public int ID;
        public TriggerDefine.TriggerEvent TriggerEvent;
        public List<int> Params = new List<int>();
        public List<TriggerConditionData> Conditions = new List<TriggerConditionData>();
        public List<TriggerAction> Actions = new List<TriggerAction>();
    }
}
