// Stand-in for UnityEngine.ForceMode: how a force applies to a body (no forces are simulated).
namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }
}
