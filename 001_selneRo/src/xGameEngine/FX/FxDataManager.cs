namespace xGameEngine.FX
{
    public class FxDataManager
    {
    }
}
