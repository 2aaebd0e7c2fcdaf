// Stand-in for Unity's TouchPhase (UnityEngine): the stage of a finger touch.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0
    }
}
