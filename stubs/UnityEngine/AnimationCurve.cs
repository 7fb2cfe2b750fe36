// Stand-in for UnityEngine.AnimationCurve: the game only declares curves for the editor to set;
// none is evaluated.
namespace UnityEngine
{
    public class AnimationCurve
    {
    }
}
