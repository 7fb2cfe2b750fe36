using System;
using UnityEngine;

/// <summary>
/// A condition a button's press waits for. When it is not fulfilled, the press tries to fulfil it
/// (a purchase, a video ad) and goes on only when that reports fulfilment; a failure drops it.
/// </summary>
public abstract class ButtonConditionAsync : MonoBehaviour
{
    private Action pressedAction;

    public abstract bool IsFullfiled();

    public abstract void TryFulfilling();

    /// <summary>
    /// Runs the press at once when the condition holds, else when fulfilling it succeeds.
    /// </summary>
    public void RunWhenFullfiled(Action action)
    {
        if (IsFullfiled())
        {
            action();
            return;
        }
        pressedAction = action;
        TryFulfilling();
    }

    protected void OnConditionFullfilled()
    {
        Action action = pressedAction;
        pressedAction = null;
        if (action != null)
            action();
    }

    protected void OnConditionFailedEvent()
    {
        pressedAction = null;
    }
}
