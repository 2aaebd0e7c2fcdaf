namespace React
{
    public class Reactor
    {
    }
}
