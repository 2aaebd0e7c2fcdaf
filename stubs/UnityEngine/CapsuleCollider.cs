// Stand-in for Unity's CapsuleCollider (UnityEngine): a capsule shape (radius, height along an axis); hit tests use its box.
using System;

namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        internal Vector3 center = Vector3.zero;
        internal int direction = 1;
        float m_Radius = 0.5f;
        float m_Height = 2f;

        public float radius
        {
            get { return m_Radius; }
            internal set { m_Radius = value; }
        }

        internal override Bounds WorldBounds()
        {
            Vector3 size = new Vector3(m_Radius * 2f, m_Radius * 2f, m_Radius * 2f);
            size[direction] = Math.Max(m_Height, m_Radius * 2f);
            return LocalBoxToWorld(center, size);
        }
    }
}
