using UnityEngine;

/// <summary>
/// Base of the developer windows drawn with the engine's immediate GUI (vehicle upgrades, car
/// settings): each window is a MonoBehaviour that draws itself in its own OnGUI.
/// </summary>
public class OnGUIWindow : MonoBehaviour
{
}
