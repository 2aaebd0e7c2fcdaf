/// <summary>
/// Compares an object with its prefab value and rebuilds the object from a BinaryNode.
/// </summary>
public interface ICustomizedObjectSerializer
{
    bool IsObjectTheSame(object o, object oPrefab);
    void ObjectDeserialize(ref object o, BinaryNode node);
}
