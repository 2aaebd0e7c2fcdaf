// Stand-in for Unity's KeyCode (UnityEngine): the keyboard keys the code reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Escape = 27
    }
}
