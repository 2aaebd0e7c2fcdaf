// Stand-in for Unity's Rigidbody (UnityEngine): a placeholder component.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
