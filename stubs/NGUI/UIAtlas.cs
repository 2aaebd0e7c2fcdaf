// Stand-in for NGUI's UIAtlas: a set of named sprites on one texture (only the names are kept).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<string> mSprites = new List<string>();

    /// <summary>The names of the sprites starting with prefix, in name order.</summary>
    internal List<string> GetListOfSprites(string prefix)
    {
        List<string> list = new List<string>();
        foreach (string name in mSprites)
        {
            if (string.IsNullOrEmpty(prefix) || name.StartsWith(prefix, System.StringComparison.Ordinal))
            {
                list.Add(name);
            }
        }
        list.Sort(string.CompareOrdinal);
        return list;
    }
}
