namespace xGameData.TriggerEvent
{
    public class TriggerConditionData
    {
    }
}
