// Stand-in for Unity's YieldInstruction (UnityEngine): the base of what a coroutine can wait on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
