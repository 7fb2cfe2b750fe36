// Stand-in for UnityEngine.ScriptableObject, the base of data assets loaded with Resources.Load.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
