namespace React
{
    public class Reactable
    {
    }
}
