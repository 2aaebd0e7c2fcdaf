/// <summary>
/// Handles byte arrays for the game serializer. Instantiate allocates a zeroed array whose length
/// is parsed from the node's size attribute. ObjectDeserialize assigns the first child node's value
/// to the object. IsObjectTheSame compares element by element against the prefab value.
/// </summary>
[ObjectTypeSerializer(typeof(byte[]))]
public class ByteArraySerializer : BaseArrayTypeSerializer, ICustomizedObjectSerializer, ICustomInstantiate
{
    public object Instantiate(BinaryNode node)
    {
        int size = int.Parse(GameSerializer.GetNodeAttr(node, XML_ATTR_Size));
        byte[] sizesArray = new byte[size];
        return sizesArray;
    }

    public bool IsObjectTheSame(object o, object oPrefab)
    {
        byte[] a = (byte[])o;
        byte[] b = (byte[])oPrefab;

        // The same reference, including both being null, counts as equal before any length check.
        if (a == b) return true;
        if (a == null || b == null) return false;
        if (a.Length != b.Length) return false;
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] != b[i])
                return false;
        }
        return true;
    }

    public void ObjectDeserialize(ref object o, BinaryNode node)
    {
        BinaryNode innerNode = node.GetChild(0);
        o = innerNode.GetValue();
    }
}
