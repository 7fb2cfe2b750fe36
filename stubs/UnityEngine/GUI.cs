// Stand-in for the engine's immediate-mode GUI: nothing is drawn. A button reports a click when
// UnityEngine.Host has queued a click on its text for this frame.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly float value;

        internal GUILayoutOption(float value) { this.value = value; }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text) { return Host.TakeClick(text); }
        public static GUISkin skin = new GUISkin();
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return Host.TakeClick(text); }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(height); }
    }
}
