namespace React
{
    public class JsonSerializer
    {
    }
}
