using UnityEngine;
using UnityExtensions;

/// <summary>
/// The plug-in agents' name for UnitySingleton.
/// </summary>
public class MonoBehaviourSingleton<T> : UnitySingleton<T> where T : MonoBehaviour
{
}
