/*
 * Base for pooled list entries; GetItemType defaults to the runtime class name, which pool lookups
 * compare against the requested key.
 */
using UnityEngine;

public abstract class DragPanelItem : MonoBehaviour
{
    private ItemUseState _useState;
    public abstract void UpdateItemInfo(object data);

    public ItemUseState UseState
    {
        get { return _useState; }
        set { _useState = value; }
    }

    public virtual string GetItemType()
    {
        return GetType().ToString();
    }
}
