// Stand-in for NGUI's NGUIMath: the bounds of the widgets under a transform.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>The bounds of the active widgets under trans (itself included), in trans's space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    /// <summary>The bounds of the active widgets under content (itself included), in relativeTo's space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        if (relativeTo == null || content == null)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        bool found = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled)
            {
                continue;
            }
            Bounds b = WidgetBounds(relativeTo, w);
            min = found ? Vector3Min(min, b.min) : b.min;
            max = found ? Vector3Max(max, b.max) : b.max;
            found = true;
        }
        if (!found)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }

    /// <summary>The bounds of one widget's rectangle, in relativeTo's space.</summary>
    internal static Bounds WidgetBounds(Transform relativeTo, UIWidget w)
    {
        Vector4 c = w.localCorners;
        Vector3[] corners =
        {
            new Vector3(c.x, c.y, 0f), new Vector3(c.x, c.w, 0f),
            new Vector3(c.z, c.w, 0f), new Vector3(c.z, c.y, 0f),
        };
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        for (int i = 0; i < corners.Length; ++i)
        {
            Vector3 p = relativeTo.InverseTransformPoint(ToWorld(w.cachedTransform, corners[i]));
            min = i == 0 ? p : Vector3Min(min, p);
            max = i == 0 ? p : Vector3Max(max, p);
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }

    static Vector3 Vector3Min(Vector3 a, Vector3 b)
    {
        return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
    }

    static Vector3 Vector3Max(Vector3 a, Vector3 b)
    {
        return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
    }

    // a point of t's space in world space: through each transform up to the root
    static Vector3 ToWorld(Transform t, Vector3 p)
    {
        for (; t != null; t = t.parent)
        {
            Vector3 s = t.localScale;
            p = t.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
        }
        return p;
    }
}
