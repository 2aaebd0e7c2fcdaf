/*
 * Lazily created singleton that resolves an item key to a prefab path through DragPanelItemDefine,
 * loads it once through the UI loader and caches it per key, so later requests for that key return
 * the same prefab GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragPanelItemCreator : System.IDisposable
{
    private static DragPanelItemCreator _instance = null;
    private Dictionary<string, GameObject> _cachePool = new Dictionary<string, GameObject>();

    public static DragPanelItemCreator Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DragPanelItemCreator();
            }
            return _instance;
        }
    }

    public GameObject CreatePrefab(string itemType)
    {
        if (_cachePool.ContainsKey(itemType))
        {
            return _cachePool[itemType];
        }

        string address = DragPanelItemDefine.GetPrefabAddress(itemType);
        // Unknown keys yield an empty path and are not cached, so they are looked up again on
        // every call.
        if (address == string.Empty)
        {
            return null;
        }

        GameObject itemPrefab = xGameUtility.FS.LoadUI(address);
        if (itemPrefab != null)
        {
            _cachePool.Add(itemType, itemPrefab);
            return itemPrefab;
        }
        return null;
    }

    public void Dispose()
    {
        _cachePool.Clear();
    }
}
