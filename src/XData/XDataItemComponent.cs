using UnityEngine;

/// <summary>
/// Inspector values of ItemComponent, copied onto it in ItemComponent.Awake when this component is present.
/// </summary>
public class XDataItemComponent : MonoBehaviour
{
    public enum ItemType
    {
    }

    public ItemType type;
}
