namespace xGameEngine.FX
{
    public class LodResManager
    {
    }
}
