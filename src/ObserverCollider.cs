using System;
using UnityEngine;

/// <summary>
/// Receives the touches that DragObserver finds on this object's collider: down, up, cancel, and
/// the start, steps and end of a move.
/// </summary>
[RequireComponent(typeof(Collider))]
public class ObserverCollider : MonoBehaviour
{
    public event Action<ObserverTouch> TouchDown;
    public event Action<ObserverTouch> TouchUp;
    public event Action<ObserverTouch> TouchCancel;
    public event Action<ObserverTouch> BeginMove;
    public event Action<ObserverTouch> Moving;
    public event Action<ObserverTouch> EndMove;

    public void OnTouchDown(ObserverTouch touch)
    {
        if (TouchDown != null)
            TouchDown(touch);
    }

    public void OnTouchUp(ObserverTouch touch)
    {
        if (TouchUp != null)
            TouchUp(touch);
    }

    public void OnTouchCancel(ObserverTouch touch)
    {
        if (TouchCancel != null)
            TouchCancel(touch);
    }

    public void OnBeginMove(ObserverTouch touch)
    {
        if (BeginMove != null)
            BeginMove(touch);
    }

    public void OnMoving(ObserverTouch touch)
    {
        if (Moving != null)
            Moving(touch);
    }

    public void OnEndMove(ObserverTouch touch)
    {
        if (EndMove != null)
            EndMove(touch);
    }
}
