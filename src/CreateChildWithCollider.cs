/*
 * Declares inspector settings for a child object and its collider, with no behaviour of its own.
 */
using UnityEngine;

public class CreateChildWithCollider : MonoBehaviour {
    public GameObject child;
    public ColliderTypes colliderType;
    public bool changeY;
    public Vector3 colliderSize;

    public enum ColliderTypes { box, mesh, capsuleTree }
}
