/*
 * Rebuilds a Vector3 from a node's value bytes and writes the result back through o.
 */
using UnityEngine;

[ObjectTypeSerializerAttribute(typeof(Vector3))]
public class Vector3Serializer : UnityBasetypeSerializer, ICustomizedObjectSerializer
{
    public bool IsObjectTheSame(object o, object oPrefab)
    {
        return o == oPrefab;
    }

    public void ObjectDeserialize(ref object o, BinaryNode node)
    {
        byte[] res = GameSerializer.GetBinaryAttribute(node, XML_ATTR_VALUE);
        // Unboxing needs o to hold a Vector3: null throws NullReferenceException, another type
        // InvalidCastException.
        Vector3 v3 = (Vector3)o;
        BytesToVector3(ref v3, res);
        o = v3;       
        return;
    }
}
