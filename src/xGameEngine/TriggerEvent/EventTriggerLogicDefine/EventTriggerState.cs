namespace xGameEngine.TriggerEvent.EventTriggerLogicDefine
{
    /// <summary>
    /// Life of an event trigger: not started, listening for its event, or stopped and waiting to
    /// be taken off its character.
    /// </summary>
    public enum EventTriggerState
    {
        ETS_IDLE = 0,
        ETS_RUNNING,
        ETS_FINISHED,
    }
}
