/*
 * Rebuilds a Vector4 from a node's value bytes and writes it back through o.
 */
using UnityEngine;

[ObjectTypeSerializerAttribute(typeof(Vector4))]
public class Vector4Serializer : UnityBasetypeSerializer, ICustomizedObjectSerializer
{
    public bool IsObjectTheSame(object o, object oPrefab)
    {
        return o == oPrefab;
    }

    public void ObjectDeserialize(ref object o, BinaryNode node)
    {
        byte[] res = GameSerializer.GetBinaryAttribute(node, XML_ATTR_VALUE);
        // o must already hold a boxed Vector4, or this unboxing throws.
        Vector4 v = (Vector4)o;
        BytesToVector4(ref v, res);
        o = v;
        return;
    }
}
