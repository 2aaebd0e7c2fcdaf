// Stand-in for Unity's MeshRenderer (UnityEngine): a renderer of a static mesh; draws nothing.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
