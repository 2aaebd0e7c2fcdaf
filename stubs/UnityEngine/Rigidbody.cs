// Stand-in for Unity's Rigidbody (UnityEngine): holds the body's velocity, gravity, kinematic flag and constraints; there is no physics step.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        Vector3 m_Velocity = Vector3.zero;
        RigidbodyConstraints m_Constraints;
        bool m_UseGravity = true;
        bool m_IsKinematic;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }
    }
}
