namespace React
{
    /// <summary>
    /// The top node of a behaviour tree, as decoded from a reactable's json.
    /// </summary>
    public class Root : DecoratorNode
    {
    }
}
