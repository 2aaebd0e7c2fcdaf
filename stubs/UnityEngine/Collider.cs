// Stand-in for Unity's Collider (UnityEngine): a placeholder component.
namespace UnityEngine
{
    public class Collider : Component
    {
    }
}
