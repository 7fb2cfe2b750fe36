// Stand-in for UnityEngine.Animation, the legacy animation component: it plays nothing here; scripts
// only find it on an object and remove it.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
    }
}
