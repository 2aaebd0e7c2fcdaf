// Stand-in for Unity's AnimationCullingType (UnityEngine): when an animation runs while not seen.
namespace UnityEngine
{
    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }
}
