namespace xGameEngine.DataComponet
{
    public class DataValueComponet
    {
    }
}
