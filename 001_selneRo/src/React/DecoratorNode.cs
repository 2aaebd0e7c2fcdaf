namespace React
{
    public class DecoratorNode
    {
    }
}
