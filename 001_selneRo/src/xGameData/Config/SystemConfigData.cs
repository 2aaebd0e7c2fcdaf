namespace xGameData.Config
{
    public class SystemConfigData
    {
    }
}
