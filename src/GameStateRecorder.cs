using System;
using System.Collections.Generic;
using ParkingGame.Gameplay;
using Performance;
using UnityEngine;

/// <summary>
/// The game scene's rewind recorder. While the level is played it records every registered
/// IObjectStateRecorder each fixed step, on its own clock: seconds since the run started. A rewind
/// pauses the level and sets every recorder to a time between recordingStartTime and
/// recordingEndTime (SetTime); when play resumes, what was recorded after that time is dropped and
/// the recording goes on from it. Instance is null when the scene has none.
/// </summary>
public class GameStateRecorder : MonoBehaviour
{
    public enum RecorderState
    {
        Recording,
        Rewinding
    }

    public static GameStateRecorder Instance { get; private set; }

    /// <summary>
    /// Seconds of play kept for a rewind.
    /// </summary>
    public float bufferLengthSeconds = 10f;

    /// <summary>
    /// On devices of this class or slower the recorders record at their longer interval.
    /// </summary>
    public DevicePerformanceClass lowPerformanceClass = DevicePerformanceClass.Medium_Slow;

    /// <summary>
    /// Recorders register when they wake, so this is set before the level's objects wake.
    /// </summary>
    public bool recordingEnabled = true;

    /// <summary>
    /// The earliest time a rewind goes back to.
    /// </summary>
    public float recordingStartTime;

    /// <summary>
    /// The time of the latest recorded frame.
    /// </summary>
    public float recordingEndTime;

    private readonly List<IObjectStateRecorder> recorders = new List<IObjectStateRecorder>();
    private bool runRecorded;
    private float rewindTime;

    public bool RecordingEnabled
    {
        get { return recordingEnabled; }
        set { recordingEnabled = value; }
    }

    private RecorderState state;

    public RecorderState State
    {
        get { return state; }
        private set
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

    void Start()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameStarted += HandleGameStarted;
            GameManager.Instance.GameRestart += HandleGameReset;
            GameManager.Instance.LevelPreload += HandleGameReset;
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameStarted -= HandleGameStarted;
            GameManager.Instance.GameRestart -= HandleGameReset;
            GameManager.Instance.LevelPreload -= HandleGameReset;
        }
    }

    void FixedUpdate()
    {
        if (!runRecorded || state != RecorderState.Recording || GameManager.Instance == null || !GameManager.Instance.IsGameStarted)
            return;

        recordingEndTime += Time.deltaTime;
        recordingStartTime = Mathf.Max(0f, recordingEndTime - bufferLengthSeconds);
        for (int i = 0; i < recorders.Count; i++)
        {
            recorders[i].RecordFrame(recordingEndTime);
        }
    }

    /// <summary>
    /// Gives the recorder its buffer length and records it from then on.
    /// </summary>
    public void RegisterRecorder(IObjectStateRecorder recorder)
    {
        if (recorders.Contains(recorder))
            return;
        recorder.InitObject(bufferLengthSeconds);
        recorders.Add(recorder);
    }

    public void DeregisterRecorder(IObjectStateRecorder recorder)
    {
        recorders.Remove(recorder);
    }

    public bool RunInLowPerformanceMode()
    {
        return DevicePerformance.Instance.ClassSlowerEqual(lowPerformanceClass);
    }

    /// <summary>
    /// Pauses the level and lets SetTime move the recorders back; each recorder first records the
    /// present, the end of the recording.
    /// </summary>
    public void StartRewind()
    {
        if (!runRecorded || state == RecorderState.Rewinding)
            return;

        rewindTime = recordingEndTime;
        for (int i = 0; i < recorders.Count; i++)
        {
            recorders[i].StartRewind(rewindTime);
        }
        if (GameManager.Instance != null)
            GameManager.Instance.PauseLevel(true);
        State = RecorderState.Rewinding;
    }

    /// <summary>
    /// While rewinding, sets every recorder to the state recorded for the time, held within the
    /// recording.
    /// </summary>
    public void SetTime(float time)
    {
        if (state != RecorderState.Rewinding)
            return;

        rewindTime = Mathf.Clamp(time, recordingStartTime, recordingEndTime);
        for (int i = 0; i < recorders.Count; i++)
        {
            recorders[i].SetFrame(rewindTime);
        }
    }

    /// <summary>
    /// Resumes play from the time the rewind was set to: the recording ends there and goes on.
    /// </summary>
    public void StopRewind()
    {
        if (state != RecorderState.Rewinding)
            return;

        for (int i = 0; i < recorders.Count; i++)
        {
            recorders[i].StopRewind(rewindTime);
        }
        recordingEndTime = rewindTime;
        State = RecorderState.Recording;
        if (GameManager.Instance != null)
            GameManager.Instance.PauseLevel(false);
    }

    /// <summary>
    /// A run starts recording from time 0, where every recorder records its start.
    /// </summary>
    private void HandleGameStarted()
    {
        ResetRecorders();
        runRecorded = true;
        for (int i = 0; i < recorders.Count; i++)
        {
            recorders[i].RecordFrame(0f);
        }
    }

    /// <summary>
    /// A restarted or another level drops the recording; a rewind ends with it.
    /// </summary>
    private void HandleGameReset()
    {
        ResetRecorders();
        runRecorded = false;
        State = RecorderState.Recording;
    }

    private void ResetRecorders()
    {
        recordingStartTime = 0f;
        recordingEndTime = 0f;
        for (int i = 0; i < recorders.Count; i++)
        {
            recorders[i].Reset();
        }
    }
}
