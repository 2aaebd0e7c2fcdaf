using System.Collections.Generic;

/// <summary>
/// One node of a serialized object tree: named binary attributes, child nodes and, for a leaf,
/// its value.
/// </summary>
public class BinaryNode
{
    private readonly object m_value;
    private readonly Dictionary<string, byte[]> m_dicAttributes;
    private readonly List<BinaryNode> m_listChildren;

    public BinaryNode(object value, Dictionary<string, byte[]> attributes, List<BinaryNode> children)
    {
        m_value = value;
        m_dicAttributes = attributes ?? new Dictionary<string, byte[]>();
        m_listChildren = children ?? new List<BinaryNode>();
    }

    public object GetValue()
    {
        return m_value;
    }

    /// <summary>
    /// The child at index, or null.
    /// </summary>
    public BinaryNode GetChild(int index)
    {
        if (index < 0 || index >= m_listChildren.Count)
        {
            return null;
        }
        return m_listChildren[index];
    }

    /// <summary>
    /// The bytes of the attribute, or null.
    /// </summary>
    public byte[] GetAttribute(string strName)
    {
        byte[] value;
        m_dicAttributes.TryGetValue(strName, out value);
        return value;
    }
}
