/// <summary>
/// Lets a type build its own instance from a BinaryNode.
/// </summary>
public interface ICustomInstantiate
{
    object Instantiate( BinaryNode node );
}
