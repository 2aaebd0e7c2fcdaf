// Stand-in for Unity's GUILayoutOption (UnityEngine): a size option of an immediate-mode GUI control; nothing is drawn.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }
}
