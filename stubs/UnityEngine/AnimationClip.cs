// Stand-in for Unity's AnimationClip (UnityEngine): a blank, named clip of length 0; no keys are played.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get { return 0f; } }
    }
}
