using System;
using UnityEngine;

/// <summary>
/// A slider dragged along its BoxCollider's local X axis: the value goes from 0 at the collider's
/// left edge to 1 at its right edge, where a touch goes down or moves, and the thumb follows it.
/// It starts at defaultValue; each change raises ValueChanged.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class DragSlider : TouchSurface
{
    /// <summary>
    /// A child placed along the slider at the value; none is needed.
    /// </summary>
    public Transform thumb;

    public float defaultValue;

    private float value;

    public float Value
    {
        get { return value; }
    }

    public event Action<float> ValueChanged;

    protected override void Start()
    {
        base.Start();
        SetValue(defaultValue);
    }

    public override void HandleColliderTouchDown(ObserverTouch touch)
    {
        SetValue(ValueAt(touch.worldPosition));
    }

    public override void HandleColliderMoving(ObserverTouch touch)
    {
        SetValue(ValueAt(touch.worldPosition));
    }

    public void SetValue(float newValue)
    {
        newValue = Mathf.Clamp01(newValue);
        if (thumb != null)
        {
            Vector3 thumbPosition = thumb.localPosition;
            thumbPosition.x = Mathf.Lerp(LeftEdge, RightEdge, newValue);
            thumb.localPosition = thumbPosition;
        }

        if (newValue == value)
            return;
        value = newValue;
        if (ValueChanged != null)
            ValueChanged(value);
    }

    private float LeftEdge
    {
        get { return GetComponent<BoxCollider>().center.x - GetComponent<BoxCollider>().size.x / 2f; }
    }

    private float RightEdge
    {
        get { return GetComponent<BoxCollider>().center.x + GetComponent<BoxCollider>().size.x / 2f; }
    }

    private float ValueAt(Vector3 worldPosition)
    {
        return Mathf.InverseLerp(LeftEdge, RightEdge, transform.InverseTransformPoint(worldPosition).x);
    }
}
