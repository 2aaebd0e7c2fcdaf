// Stand-in for Unity's Renderer (UnityEngine): a placeholder component.
namespace UnityEngine
{
    public class Renderer : Component
    {
    }
}
