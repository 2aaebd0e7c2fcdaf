using System.Text;

/// <summary>
/// Reads the attributes of serialized nodes: as bytes, or as UTF-8 text.
/// </summary>
public static class GameSerializer
{
    public static byte[] GetBinaryAttribute(BinaryNode node, string strName)
    {
        if (node == null)
        {
            return null;
        }
        return node.GetAttribute(strName);
    }

    /// <summary>
    /// The attribute as text; null when it is missing.
    /// </summary>
    public static string GetNodeAttr(BinaryNode node, string strName)
    {
        byte[] value = GetBinaryAttribute(node, strName);
        if (value == null)
        {
            return null;
        }
        return Encoding.UTF8.GetString(value);
    }
}
