using UnityEngine;

/// <summary>
/// Components are reference types, so they are filled in place without ref.
/// </summary>
public interface ICustomizedComponentSerializer
{
    //same means don't need to be serialize
    bool IsComponentSame(Component cmp, Component cmpPrefab);
    //you should deserialize the node to get a complete serialized object
    //not to create a new one
    void ComponentDeserialize(Component cmp, BinaryNode node);
}
