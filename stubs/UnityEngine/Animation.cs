// Stand-in for Unity's Animation (UnityEngine): a placeholder component.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
    }
}
