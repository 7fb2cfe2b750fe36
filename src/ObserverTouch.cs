using UnityEngine;

/// <summary>
/// One finger's touch as DragObserver follows it: where it is on the screen and in the GUI
/// camera's world, and how far it moved since the last frame.
/// </summary>
public class ObserverTouch
{
    public int fingerId;
    public Vector2 position;
    public Vector2 deltaPosition;
    public Vector3 worldPosition;
    public Vector3 deltaWorldPosition;
    public ObserverCollider collider;
}
