namespace xGameData.FX
{
    public class FXData
    {
    }
}
