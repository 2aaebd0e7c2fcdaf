namespace xGameEngine.FX
{
    public class FXController
    {
    }
}
