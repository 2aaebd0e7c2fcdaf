using System;
using xGameData.TriggerEvent;

namespace selneRo.GameLogic.CharactorEventTrigger
{
    /// <summary>
    /// Runs one action of a trigger whose conditions all passed; the result tells whether the
    /// action was carried out.
    /// </summary>
    public interface IEventTriggerActionProcesser<T>
    {
        bool Process(T context, TriggerDefine.TriggerEvent eventType, TriggerAction actionData, object sender, EventArgs arg);
    }
}
