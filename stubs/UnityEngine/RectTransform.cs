// Stand-in for UnityEngine.RectTransform, a UI element's transform: its size on top of the
// Transform's position and scale. Nothing lays it out.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
