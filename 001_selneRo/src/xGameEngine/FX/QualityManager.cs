namespace xGameEngine.FX
{
    public class QualityManager
    {
    }
}
