// Stand-in for Unity's SkinnedMeshRenderer (UnityEngine): a renderer of a skinned mesh; draws nothing.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
