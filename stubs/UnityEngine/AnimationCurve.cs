// Stand-in for Unity's AnimationCurve (UnityEngine): a curve through keys, evaluated by Hermite interpolation of the keys'
// values and tangents; held at the end values outside the keys.
namespace UnityEngine
{
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys ?? new Keyframe[0]; }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].m_Time) return m_Keys[0].m_Value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.m_Time) return last.m_Value;
            for (int i = 0; i < m_Keys.Length - 1; i++)
            {
                Keyframe a = m_Keys[i], b = m_Keys[i + 1];
                if (time > b.m_Time) continue;
                float dt = b.m_Time - a.m_Time;
                if (dt <= 0f) return b.m_Value;
                float t = (time - a.m_Time) / dt;
                float t2 = t * t, t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * a.m_Value + (t3 - 2f * t2 + t) * dt * a.m_OutTangent
                    + (-2f * t3 + 3f * t2) * b.m_Value + (t3 - t2) * dt * b.m_InTangent;
            }
            return last.m_Value;
        }
    }
}
