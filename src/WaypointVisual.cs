/*
 * Abstract waypoint visual contract: settable size, position, visibility, enabled flag and color,
 * plus a read-only default color.
 */
using UnityEngine;

public abstract class WaypointVisual : MonoBehaviour {
	public abstract Vector3 Size{get;set;}
	public abstract Vector3 Position{get;set;}
	public abstract float Visibility{get;set;}
	public abstract bool Enabled{get;set;}
	public abstract Color Color{get;set;}
	public abstract Color DefaultColor{get;}
}
