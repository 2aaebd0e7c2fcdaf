namespace React
{
    public class Root
    {
    }
}
