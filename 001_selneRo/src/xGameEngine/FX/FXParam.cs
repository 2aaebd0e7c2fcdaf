namespace xGameEngine.FX
{
    public class FXParam
    {
    }
}
