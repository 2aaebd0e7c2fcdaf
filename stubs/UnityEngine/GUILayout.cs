// Stand-in for Unity's GUILayout (UnityEngine): the immediate-mode GUI takes the calls and draws nothing; buttons are never pressed.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }

        public static string TextField(string text, params GUILayoutOption[] options) { return text; }

        public static void Label(string text, params GUILayoutOption[] options) { }

        public static void Space(float pixels) { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }

        public static void EndHorizontal() { }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}
