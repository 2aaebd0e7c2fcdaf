namespace xGameEngine.Charactor
{
    public class ControllerActionDefines
    {
    }
}
