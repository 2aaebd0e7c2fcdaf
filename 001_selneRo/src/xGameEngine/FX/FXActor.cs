namespace xGameEngine.FX
{
    public class FXActor
    {
    }
}
