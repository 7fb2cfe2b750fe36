/*
 * Mirrors the view on button release. It toggles every InvertCamera found in Awake, including
 * inactive ones, and raises the static OnInvert event. It also flips PlayerInput's steering
 * reversal so the controls match the mirrored picture.
 */
using InputManagement;
using UnityEngine;

public class InverseCameraCommand : ButtonCommand
{
    private InvertCamera[] _camerasToInvert;
    public delegate void InvertAction();

    public static event InvertAction OnInvert;

    protected override void Awake()
    {
        base.Awake();

        _camerasToInvert = Resources.FindObjectsOfTypeAll(typeof(InvertCamera)) as InvertCamera[];

        if (_camerasToInvert.Length == 0)
        {
            Debug.LogError("Any Camera don't have InvertCamera script");
        }
    }

    protected override void HandleButtonUp(Button button)
    {
        foreach (InvertCamera cam in _camerasToInvert)
        {
            cam.Invert();
        }

        // The event is null when nothing subscribes.
        if (OnInvert != null)
        {
            OnInvert();
        }

        PlayerInput.Instance.ReverseSteering = !PlayerInput.Instance.ReverseSteering;
    }
}
