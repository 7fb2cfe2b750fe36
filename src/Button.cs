using System;
using UnityEngine;
using ButtonsHighlightSystem;

/// <summary>
/// The game's touch button. A touch that goes down on its ObserverCollider presses it (ButtonDown);
/// the same touch lifted on it releases it (ButtonUp); a touch that leaves it or is cancelled
/// while it is pressed cancels the press (ButtonCancel). The controller navigation presses it
/// through IButtonActivator as a touch would.
/// </summary>
[RequireComponent(typeof(ObserverCollider))]
public class Button : MonoBehaviour, IButtonActivator
{
    public event Action<Button> ButtonDown;
    public event Action<Button> ButtonUp;
    public event Action<Button> ButtonCancel;

    private ObserverCollider observerCollider;
    private bool isPressed;

    protected void OnButtonDownEvent()
    {
        if (ButtonDown != null)
            ButtonDown(this);
    }

    protected void OnButtonUpEvent()
    {
        if (ButtonUp != null)
            ButtonUp(this);
    }

    protected void OnButtonCancelEvent()
    {
        if (ButtonCancel != null)
            ButtonCancel(this);
    }

    void Awake()
    {
        observerCollider = GetComponent<ObserverCollider>();
        observerCollider.TouchDown += HandleTouchDown;
        observerCollider.TouchUp += HandleTouchUp;
        observerCollider.TouchCancel += HandleTouchCancel;
    }

    void OnDestroy()
    {
        if (observerCollider != null)
        {
            observerCollider.TouchDown -= HandleTouchDown;
            observerCollider.TouchUp -= HandleTouchUp;
            observerCollider.TouchCancel -= HandleTouchCancel;
        }
    }

    void HandleTouchDown(ObserverTouch touch)
    {
        Press();
    }

    void HandleTouchUp(ObserverTouch touch)
    {
        Release();
    }

    void HandleTouchCancel(ObserverTouch touch)
    {
        Cancel();
    }

    /// <summary>
    /// A second finger on a pressed button does not press it again.
    /// </summary>
    private void Press()
    {
        if (isPressed)
            return;
        isPressed = true;
        OnButtonDownEvent();
    }

    private void Release()
    {
        if (!isPressed)
            return;
        isPressed = false;
        OnButtonUpEvent();
    }

    private void Cancel()
    {
        if (!isPressed)
            return;
        isPressed = false;
        OnButtonCancelEvent();
    }

    #region IButtonActivator

    public void OnButtonDown()
    {
        Press();
    }

    /// <summary>
    /// A held press raises nothing until it is released or cancelled.
    /// </summary>
    public void OnButtonUpdate()
    {
    }

    public void OnButtonUp()
    {
        Release();
    }

    /// <summary>
    /// A touch does not press a button by moving onto it, so the highlight arriving does not either.
    /// </summary>
    public void OnPointerEnter()
    {
    }

    /// <summary>
    /// The highlight leaving a held button cancels the press, as a touch leaving it does.
    /// </summary>
    public void OnPointerExit()
    {
        Cancel();
    }

    #endregion
}
