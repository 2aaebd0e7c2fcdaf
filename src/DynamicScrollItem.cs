/*
 * Holds the size data a scroll list uses for one item. Awake copies the widget, width, height and
 * enabled state from an XDataDynamicScrollItem on the same object when one is present, Init
 * overwrites the size, and extraHeight is a separate amount set apart from it.
 */
using UnityEngine;

public class DynamicScrollItem : MonoBehaviour
{
    public UIWidget widget { get; private set; }
    public int dataIndex { get; set; }

    public float width { get; private set; }
    public float height { get; private set; }
    public float extraHeight { get; private set; }

    private void Awake()
    {
        XDataDynamicScrollItem dataMono = GetComponent<XDataDynamicScrollItem>();
        if (dataMono != null)
        {
            enabled = dataMono.enabled;
            widget = dataMono.widget;
            width = dataMono.width;
            height = dataMono.height;
        }
    }

    public void Init(float width, float height)
    {
        this.width = width;
        this.height = height;
    }

    public void SetExtraParam(float height)
    {
        extraHeight = height;
    }

    /// <summary>
    /// Clears only extraHeight; width, height and dataIndex keep their values.
    /// </summary>
    public void Reset()
    {
        extraHeight = 0;
    }
}
