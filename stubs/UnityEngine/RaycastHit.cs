// Stand-in for Unity's RaycastHit (UnityEngine): where a Physics.Raycast hit a collider.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } }
    }
}
