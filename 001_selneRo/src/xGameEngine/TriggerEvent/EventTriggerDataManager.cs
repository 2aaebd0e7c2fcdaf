namespace xGameEngine.TriggerEvent
{
    public class EventTriggerDataManager
    {
    }
}
