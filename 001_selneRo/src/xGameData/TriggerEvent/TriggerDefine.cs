namespace xGameData.TriggerEvent
{
    public class TriggerDefine
    {
    }
}
