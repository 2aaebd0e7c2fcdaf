namespace xGameData.TriggerTag
{
    public class TriggerTagData
    {
    }
}
