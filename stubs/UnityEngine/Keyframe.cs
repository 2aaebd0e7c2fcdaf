// Stand-in for Unity's Keyframe (UnityEngine): a key of an AnimationCurve (time, value, flat tangents).
namespace UnityEngine
{
    public struct Keyframe
    {
        internal float m_Time;
        internal float m_Value;
        internal float m_InTangent;
        internal float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }
    }
}
