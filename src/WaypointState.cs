/*
 * Serializable object state holding a single float, waypointChangeTime.
 */
using System;

[Serializable]
public class WaypointState : IObjectState {
	public float waypointChangeTime;
}
