// Stand-in for NGUI's UIPanel: the group of widgets under it, with its alpha and clipping rectangle.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;
    // x, y the center and z, w the size of the clipped area, in the panel's space; z, w 0 for no clipping
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 0f, 0f);
    // how far a scroll view has moved the clipped area along with its content
    internal Vector2 mClipOffset = Vector2.zero;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
    }

    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    /// <summary>
    /// How far content spanning min..max (in the panel's space) must move to lie within the clipped
    /// area; a side larger than the area is moved only until it covers the area.
    /// </summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 area = finalClipRegion;
        Vector2 areaMin = new Vector2(area.x - 0.5f * area.z, area.y - 0.5f * area.w);
        Vector2 areaMax = new Vector2(area.x + 0.5f * area.z, area.y + 0.5f * area.w);
        return new Vector3(ConstrainAxis(min.x, max.x, areaMin.x, areaMax.x), ConstrainAxis(min.y, max.y, areaMin.y, areaMax.y), 0f);
    }

    /// <summary>The clipped area now (center and size), or the screen when the panel does not clip.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipRange.z <= 0f || mClipRange.w <= 0f)
            {
                return new Vector4(mClipOffset.x, mClipOffset.y, Screen.width, Screen.height);
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }

    /// <summary>True when w lies at least partly inside the clipped area (always, when the panel does not clip).</summary>
    internal bool IsVisible(UIWidget w)
    {
        if (mClipRange.z <= 0f || mClipRange.w <= 0f)
        {
            return true;
        }
        Bounds b = NGUIMath.WidgetBounds(transform, w);
        Vector4 area = finalClipRegion;
        return b.max.x > area.x - 0.5f * area.z && b.min.x < area.x + 0.5f * area.z
            && b.max.y > area.y - 0.5f * area.w && b.min.y < area.y + 0.5f * area.w;
    }

    static float ConstrainAxis(float min, float max, float areaMin, float areaMax)
    {
        bool larger = max - min > areaMax - areaMin;
        if (larger ? min > areaMin : min < areaMin)
        {
            return areaMin - min;
        }
        if (larger ? max < areaMax : max > areaMax)
        {
            return areaMax - max;
        }
        return 0f;
    }
}
