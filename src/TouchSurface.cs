using UnityEngine;

/// <summary>
/// Base of the areas that follow touches on their ObserverCollider (the garage turntable, the free
/// camera): each touch event of the collider calls the matching HandleCollider... method, which
/// subclasses override.
/// </summary>
[RequireComponent(typeof(ObserverCollider))]
public class TouchSurface : MonoBehaviour
{
    protected ObserverCollider observerCollider;

    protected virtual void Awake()
    {
        observerCollider = GetComponent<ObserverCollider>();
    }

    /// <summary>
    /// Listens from Start, once every object of the scene is awake.
    /// </summary>
    protected virtual void Start()
    {
        observerCollider.TouchDown += HandleColliderTouchDown;
        observerCollider.TouchUp += HandleColliderTouchUp;
        observerCollider.TouchCancel += HandleColliderTouchCancel;
        observerCollider.BeginMove += HandleColliderBeginMove;
        observerCollider.Moving += HandleColliderMoving;
        observerCollider.EndMove += HandleColliderEndMove;
    }

    public virtual void HandleColliderTouchDown(ObserverTouch touch)
    {
    }

    public virtual void HandleColliderTouchUp(ObserverTouch touch)
    {
    }

    public virtual void HandleColliderTouchCancel(ObserverTouch touch)
    {
    }

    public virtual void HandleColliderBeginMove(ObserverTouch touch)
    {
    }

    public virtual void HandleColliderMoving(ObserverTouch touch)
    {
    }

    public virtual void HandleColliderEndMove(ObserverTouch touch)
    {
    }
}
