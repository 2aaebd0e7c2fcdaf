// Stand-in for Unity's Rigidbody (UnityEngine): holds the body's velocity and constraints; there is no physics step.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        Vector3 m_Velocity = Vector3.zero;
        RigidbodyConstraints m_Constraints;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }
    }
}
