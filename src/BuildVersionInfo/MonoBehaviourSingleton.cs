using UnityEngine;
using UnityExtensions;

namespace BuildVersionInfo
{
    /// <summary>
    /// The build-version module's name for UnitySingleton.
    /// </summary>
    public class MonoBehaviourSingleton<T> : UnitySingleton<T> where T : MonoBehaviour
    {
    }
}
