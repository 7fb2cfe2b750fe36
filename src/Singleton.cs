using UnityEngine;
using UnityExtensions;

/// <summary>
/// The game's older name for UnitySingleton.
/// </summary>
public class Singleton<T> : UnitySingleton<T> where T : MonoBehaviour
{
}
