using System;
using xGameData.TriggerEvent;

namespace selneRo.GameLogic.CharactorEventTrigger
{
    /// <summary>
    /// Checks one condition of a trigger against the event that woke it; true lets the trigger
    /// go on to its actions.
    /// </summary>
    public interface IEventTriggerConditionProcesser<T>
    {
        bool Process(T context, TriggerConditionData conditionData, object sender, EventArgs arg);
    }
}
