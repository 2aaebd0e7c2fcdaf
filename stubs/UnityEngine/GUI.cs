// Stand-in for Unity's GUI (UnityEngine): the immediate-mode GUI draws nothing; buttons are never pressed.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }
}
