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
            Vector4 c = w.localCorners;
            Vector3[] corners =
            {
                new Vector3(c.x, c.y, 0f), new Vector3(c.x, c.w, 0f),
                new Vector3(c.z, c.w, 0f), new Vector3(c.z, c.y, 0f),
            };
            foreach (Vector3 corner in corners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(ToWorld(w.cachedTransform, corner));
                if (!found)
                {
                    min = p;
                    max = p;
                    found = true;
                }
                else
                {
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
            }
        }
        if (!found)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        return new Bounds((min + max) * 0.5f, max - min);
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
