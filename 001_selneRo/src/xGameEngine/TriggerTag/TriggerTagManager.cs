namespace xGameEngine.TriggerTag
{
    public class TriggerTagManager
    {
    }
}
