// Stand-in for Unity's SphereCollider (UnityEngine): a sphere shape by centre and radius in the object's space.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        internal Vector3 center = Vector3.zero;
        float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            // Unity's radius setter is public; this stub's is internal.
            internal set { m_Radius = value; }
        }

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal override Bounds WorldBounds()
        {
            float r = WorldRadius();
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }

        internal override float Intersect(Ray ray)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius();
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float q = oc.sqrMagnitude - r * r;
            if (q <= 0f) return 0f;
            float disc = b * b - q;
            if (disc < 0f || b > 0f) return -1f;
            return -b - (float)Math.Sqrt(disc);
        }
    }
}
