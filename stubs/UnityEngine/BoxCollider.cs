// Stand-in for Unity's BoxCollider (UnityEngine): a box shape by centre and size in the object's space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            internal set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            internal set { m_Size = value; }
        }

        internal override Bounds WorldBounds() { return LocalBoxToWorld(m_Center, m_Size); }
    }
}
