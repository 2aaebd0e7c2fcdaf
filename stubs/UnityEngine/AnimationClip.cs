// Stand-in for Unity's AnimationClip (UnityEngine): a blank, named clip (no keys are played) of length 0, or of the length
// its clip file gives (<path>.anim under Resources: <AnimationClip length="0.8" />).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        internal float m_Length;

        public float length { get { return m_Length; } }
    }
}
