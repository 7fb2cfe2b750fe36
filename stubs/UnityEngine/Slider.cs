// Stand-in for UnityEngine.UI.Slider: it holds the value the player or a script sets; nothing is drawn.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }
}
