// Stand-in for Unity's AnimationState (UnityEngine): one clip of an Animation, with its play time and speed.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal readonly AnimationClip m_Clip;
        readonly string m_Name;
        bool m_Enabled;
        float m_Speed = 1f;
        float m_Time;
        float m_StartedAt;

        internal AnimationState(AnimationClip clip, string name)
        {
            m_Clip = clip;
            m_Name = name;
        }

        public string name { get { return m_Name; } }

        public AnimationClip clip { get { return m_Clip; } }

        public float length { get { return (object)m_Clip != null ? m_Clip.length : 0f; } }

        // playing: the time runs with the game time from when it started
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                if (value) m_StartedAt = Time.time - m_Time / (m_Speed != 0f ? m_Speed : 1f);
                else m_Time = time;
                m_Enabled = value;
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                m_Time = time;
                m_Speed = value;
                m_StartedAt = Time.time - (m_Speed != 0f ? m_Time / m_Speed : 0f);
            }
        }

        public float time
        {
            // While enabled at speed 0 this gives 0 rather than the time the state had. Because
            // the speed setter stores this value, a clip set to speed 0 mid-play reads as time 0
            // and later resumes from 0, whereas Unity holds it at its time.
            get { return m_Enabled ? (Time.time - m_StartedAt) * m_Speed : m_Time; }
            set
            {
                m_Time = value;
                m_StartedAt = Time.time - (m_Speed != 0f ? value / m_Speed : 0f);
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : (m_Enabled ? 0f : 1f); }
            set { time = value * length; }
        }

        public static implicit operator bool(AnimationState exists) { return exists != null; }

        // a played clip runs to its end
        internal bool Finished { get { return time >= length; } }
    }
}
