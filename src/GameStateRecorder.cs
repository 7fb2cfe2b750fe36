using System;
using UnityEngine;

/// <summary>
/// The game scene's rewind recorder: whether it records and whether it rewinds. Instance is null
/// when the scene has none.
/// </summary>
public class GameStateRecorder : MonoBehaviour
{
    public enum RecorderState
    {
        Recording,
        Rewinding
    }

    public static GameStateRecorder Instance { get; private set; }

    public bool RecordingEnabled { get; set; }

    private RecorderState state;

    public RecorderState State
    {
        get { return state; }
        set
        {
            if (state == value)
                return;
            state = value;
            if (StateChanged != null)
                StateChanged(state);
        }
    }

    public event Action<RecorderState> StateChanged;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
