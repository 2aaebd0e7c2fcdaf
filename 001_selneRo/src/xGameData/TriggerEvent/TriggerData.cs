namespace xGameData.TriggerEvent
{
    public class TriggerData
    {
    }
}
