// Stand-in for the immediate-mode GUI's styles and skin: they hold their settings; nothing is drawn.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle()
        {
        }

        /// <summary>A copy of other, as the engine makes one to change a few settings.</summary>
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }
}
