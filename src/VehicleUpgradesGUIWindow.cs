/*
 * Declares an OnGUIWindow subclass with no members of its own, so it behaves exactly like its base
 * class.
 */
using UnityEngine;

public class VehicleUpgradesGUIWindow : OnGUIWindow
{
}
