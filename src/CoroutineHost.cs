using UnityEngine;

/// <summary>
/// Runs coroutines for classes that are not MonoBehaviours. Reached through
/// MonoBehaviourSingleton, so it lives across scene loads.
/// </summary>
public class CoroutineHost : MonoBehaviour
{
}
