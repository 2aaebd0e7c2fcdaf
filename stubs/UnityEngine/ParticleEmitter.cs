// Stand-in for Unity's legacy ParticleEmitter (UnityEngine): holds whether it emits; no particles are made.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        bool m_Emit = true;

        public bool emit
        {
            get { return m_Emit; }
            set { m_Emit = value; }
        }
    }
}
