/*
 * Rebuilds a Vector2, the type named in its attribute, from the bytes of a node's value attribute.
 */
using UnityEngine;

[ObjectTypeSerializerAttribute(typeof(Vector2))]
public class Vector2Serializer : UnityBasetypeSerializer, ICustomizedObjectSerializer
{
        public bool IsObjectTheSame(object o, object oPrefab)
        {
                return o == oPrefab;
        }

        public void ObjectDeserialize(ref object o, BinaryNode node)
        {
                byte[] res = GameSerializer.GetBinaryAttribute(node, XML_ATTR_VALUE);
                Vector2 v2;
                // Starts from a zero vector, so whatever o held before is not read and is
                // replaced.
                v2 = new Vector2();
                BytesToVector2(ref v2, res);
                o = v2;
                return;
        }
}
