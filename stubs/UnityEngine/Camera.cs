// Stand-in for Unity's Camera (UnityEngine): a placeholder component.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
