// Stand-in for Unity's Collider (UnityEngine): a shape on an object that Physics.Raycast can hit; the base of the collider kinds.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> s_All = new List<Collider>();

        bool m_Enabled = true;

        public Collider() { s_All.Add(this); }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // the world-space box around the shape
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        // the distance along the ray to the shape, or -1 when missed
        internal virtual float Intersect(Ray ray) { return IntersectBox(ray, WorldBounds()); }

        internal static float IntersectBox(Ray ray, Bounds b)
        {
            float tMin = 0f, tMax = float.MaxValue;
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Mathf.Abs(d) < 1E-8f)
                {
                    if (o < lo[i] || o > hi[i]) return -1f;
                    continue;
                }
                float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return -1f;
            }
            return tMin;
        }

        // the world box around a local box of this object's transform
        internal Bounds LocalBoxToWorld(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            Vector3 h = size * 0.5f;
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                b.Encapsulate(t.TransformPoint(center + corner));
            }
            return b;
        }
    }
}
