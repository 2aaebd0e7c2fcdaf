// Stand-in for NGUI's UIScrollView: a clipped panel whose content is dragged along one axis and kept within the panel.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;

    /// <summary>Called when a drag of the content ends.</summary>
    public OnDragNotification onDragFinished;

    UIPanel mPanel;

    UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
                if (mPanel == null)
                {
                    mPanel = gameObject.AddComponent<UIPanel>();
                }
            }
            return mPanel;
        }
    }

    /// <summary>The bounds of the content, in the scroll view's space.</summary>
    public Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
    }

    /// <summary>True when the content is taller than the clipped area.</summary>
    public bool shouldMoveVertically
    {
        get { return movement == Movement.Vertical && bounds.size.y > panel.finalClipRegion.w; }
    }

    /// <summary>Moves the content back to its start: its top (vertical) or left (horizontal) edge at the area's.</summary>
    public void ResetPosition()
    {
        Bounds b = bounds;
        Vector4 area = panel.finalClipRegion;
        Vector3 offset = Vector3.zero;
        if (movement == Movement.Vertical)
        {
            offset.y = (area.y + 0.5f * area.w) - b.max.y;
        }
        else
        {
            offset.x = (area.x - 0.5f * area.z) - b.min.x;
        }
        MoveRelative(offset);
    }

    /// <summary>Moves the content back within the clipped area; true when it had to move.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        Bounds b = bounds;
        Vector3 offset = panel.CalculateConstrainOffset(b.min, b.max);
        if (movement == Movement.Vertical)
        {
            offset.x = 0f;
        }
        else
        {
            offset.y = 0f;
        }
        if (offset.sqrMagnitude > 0.1f)
        {
            MoveRelative(offset);
            return true;
        }
        return false;
    }

    // the content moves while the clipped area stays where it is on screen
    void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.mClipOffset -= new Vector2(relative.x, relative.y);
    }
}
