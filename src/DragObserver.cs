using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the screen touches into ObserverCollider events. A touch that goes down on a collider,
/// hit-tested through the GUI camera (Cam), stays with that collider: TouchDown, then BeginMove
/// and Moving while it moves over it, then EndMove (after a move) and TouchUp when it is lifted
/// over it. A touch that moves off its collider, is lifted elsewhere or is cancelled gets
/// TouchCancel and is followed no more. While BlockTouches is set no touch reaches a collider.
/// </summary>
public class DragObserver : MonoBehaviour
{
    public static bool BlockTouches;

    public Camera cam;

    private readonly Dictionary<int, ObserverTouch> touches = new Dictionary<int, ObserverTouch>();
    private readonly HashSet<int> movingTouches = new HashSet<int>();

    private static DragObserver instance;

    public static DragObserver Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(DragObserver)) as DragObserver;
            }
            return instance;
        }
    }

    /// <summary>
    /// The camera the touches are hit-tested through; this object's camera unless one is set.
    /// </summary>
    public Camera Cam
    {
        get
        {
            if (cam == null)
            {
                cam = GetComponent<Camera>();
            }
            return cam;
        }
    }

    void Update()
    {
        if (BlockTouches)
        {
            foreach (ObserverTouch followed in new List<ObserverTouch>(touches.Values))
            {
                CancelTouch(followed);
            }
            return;
        }

        foreach (Touch touch in Input.touches)
        {
            ObserverTouch observerTouch;
            touches.TryGetValue(touch.fingerId, out observerTouch);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    if (observerTouch == null)
                    {
                        BeginTouch(touch);
                    }
                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if (observerTouch != null)
                    {
                        MoveTouch(observerTouch, touch);
                    }
                    break;
                case TouchPhase.Ended:
                    if (observerTouch != null)
                    {
                        EndTouch(observerTouch, touch);
                    }
                    break;
                case TouchPhase.Canceled:
                    if (observerTouch != null)
                    {
                        CancelTouch(observerTouch);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The ObserverCollider of the nearest collider under a screen point, or null.
    /// </summary>
    private ObserverCollider HitTest(Vector2 position)
    {
        Ray ray = Cam.ScreenPointToRay(position);
        RaycastHit hit;
        if (Physics.Raycast(ray.origin, ray.direction, out hit, Cam.farClipPlane))
        {
            return hit.collider.GetComponent<ObserverCollider>();
        }
        return null;
    }

    private Vector3 ScreenToWorld(Vector2 position)
    {
        return Cam.ScreenToWorldPoint(new Vector3(position.x, position.y, Cam.nearClipPlane));
    }

    private void BeginTouch(Touch touch)
    {
        ObserverCollider observerCollider = HitTest(touch.position);
        if (observerCollider == null)
        {
            return;
        }
        ObserverTouch observerTouch = new ObserverTouch();
        observerTouch.fingerId = touch.fingerId;
        observerTouch.position = touch.position;
        observerTouch.worldPosition = ScreenToWorld(touch.position);
        observerTouch.collider = observerCollider;
        touches[touch.fingerId] = observerTouch;
        observerCollider.OnTouchDown(observerTouch);
    }

    private void Follow(ObserverTouch observerTouch, Touch touch)
    {
        Vector3 worldPosition = ScreenToWorld(touch.position);
        observerTouch.deltaPosition = touch.position - observerTouch.position;
        observerTouch.deltaWorldPosition = worldPosition - observerTouch.worldPosition;
        observerTouch.position = touch.position;
        observerTouch.worldPosition = worldPosition;
    }

    private void MoveTouch(ObserverTouch observerTouch, Touch touch)
    {
        Follow(observerTouch, touch);
        if (observerTouch.deltaPosition == Vector2.zero)
        {
            return;
        }
        if (HitTest(touch.position) != observerTouch.collider)
        {
            CancelTouch(observerTouch);
            return;
        }
        if (movingTouches.Add(observerTouch.fingerId))
        {
            observerTouch.collider.OnBeginMove(observerTouch);
        }
        observerTouch.collider.OnMoving(observerTouch);
    }

    private void EndTouch(ObserverTouch observerTouch, Touch touch)
    {
        Follow(observerTouch, touch);
        if (HitTest(touch.position) != observerTouch.collider)
        {
            CancelTouch(observerTouch);
            return;
        }
        touches.Remove(observerTouch.fingerId);
        if (movingTouches.Remove(observerTouch.fingerId))
        {
            observerTouch.collider.OnEndMove(observerTouch);
        }
        observerTouch.collider.OnTouchUp(observerTouch);
    }

    private void CancelTouch(ObserverTouch observerTouch)
    {
        touches.Remove(observerTouch.fingerId);
        movingTouches.Remove(observerTouch.fingerId);
        if (observerTouch.collider != null)
        {
            observerTouch.collider.OnTouchCancel(observerTouch);
        }
    }
}
