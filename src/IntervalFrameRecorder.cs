/*
 * Base for components that snapshot an object's state into a circular buffer at fixed time
 * intervals and restore it for rewinding. Subclasses supply the Records array and copy state in
 * and out. The recorder registers with GameStateRecorder in Awake when recording is enabled.
 * InitObject picks the interval from the performance mode, and RecordFrame writes a slot whenever
 * the interval has elapsed. SetFrame finds the record for a requested time, interpolates toward
 * the next one, and moves the write position just after it, so recording resumes from the rewound
 * point.
 */
using UnityEngine;

public abstract class IntervalFrameRecorder<T> : MonoBehaviour, IObjectStateRecorder
    where T : class, IFrameRecord
{
    public float BufferLengthSeconds { get; private set; }
    public abstract IObjectState ObjectState { get; }
    public abstract T[] Records { get; }

    public float recordIntervalHighPerformance = 0.1f;
    public float recordIntervalLowPerformance = 0.3f;

    protected float recordInterval = 0.1f;
    protected float nextRecordTime = 0;
    protected int currentRecordIndex = 0;
    protected int recordedFrames = 0;
    protected float recordingTime;

    protected abstract void SetObjectState(T record, T recordNext, float interpolationProgress);
    protected abstract void SetRecordValue(float time, ref T record);

    protected virtual void Awake()
    {
        if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
        {
            GameStateRecorder.Instance.RegisterRecorder(this);
        }
    }

    protected virtual void OnDestroy()
    {
        if (GameStateRecorder.Instance != null)
        {
            GameStateRecorder.Instance.DeregisterRecorder(this);
        }
    }

    public virtual void RecordFrame(float time)
    {
        RecordFrameAtInterval(time);
    }

    public virtual void SetFrame(float time)
    {
        // Zero recording time means nothing has been recorded since Reset, so there is nothing to
        // restore.
        if (recordingTime == 0) { return; }

        // Estimates the slot from the average spacing. Example: 5 seconds over 50 frames gives
        // 0.1, so time 2.35 starts the search at index 23.
        float recordTimeInterval = recordingTime / recordedFrames;
        int aproximateFrameIndex = (int)(time / recordTimeInterval);
        int frameIndex = GetFrameIndex(time, aproximateFrameIndex);
        T record = Records[frameIndex];
        currentRecordIndex = IncrementIndex(frameIndex);
        nextRecordTime = record.FrameTime + recordInterval;

        T recordNext = Records[IncrementIndex(frameIndex)];
        // Interpolates only when the next slot holds a later record; a null or older record shows
        // this record alone. Example: records at 2.3 and 2.4 with time 2.35 give progress 0.5.
        if (recordNext != null && recordNext.FrameTime > record.FrameTime)
        {
            float interpolationProgress = (time - record.FrameTime) / (recordNext.FrameTime - record.FrameTime);
            SetObjectState(record, recordNext, interpolationProgress);
        }
        else
        {
            SetObjectState(record, null, 0);
        }
    }

    public virtual void StartRewind(float time)
    {
        // Takes a snapshot at once, ignoring the interval, so the present state is in the buffer
        // before rewinding starts.
        RecordObjectState(time);
    }

    public virtual void StopRewind(float time)
    {
    }

    public virtual void InitObject(float bufferLengthSeconds)
    {
        if (GameStateRecorder.Instance.RunInLowPerformanceMode())
        {
            recordInterval = recordIntervalLowPerformance;
        }
        else
        {
            recordInterval = recordIntervalHighPerformance;
        }

        BufferLengthSeconds = bufferLengthSeconds;
    }

    public virtual void Reset()
    {
        currentRecordIndex = 0;
        recordingTime = 0;
        recordedFrames = 0;
        nextRecordTime = 0;
    }

    /// <summary>
    /// Walks the ring from the estimate: backward if that record is later than the target, forward
    /// if it is earlier. The walk stops at a record whose time is -1. After more steps than the
    /// buffer holds, it falls back to the closest time seen.
    /// </summary>
    protected int GetFrameIndex(float frameTime, int aproximateFrameIndex)
    {
        T record = Records[aproximateFrameIndex];
        if (frameTime == record.FrameTime)
        {
            return aproximateFrameIndex;
        }

        int frameIndex = aproximateFrameIndex;
        if (record.FrameTime > frameTime)
        {
            int iterations = 0;
            int nearestIndex = aproximateFrameIndex;
            while (record.FrameTime != -1 && record.FrameTime > frameTime)
            {
                frameIndex = DecrementIndex(frameIndex);
                record = Records[frameIndex];

                if (Mathf.Abs(frameTime - Records[nearestIndex].FrameTime) > Mathf.Abs(frameTime - record.FrameTime))
                {
                    nearestIndex = frameIndex;
                }

                iterations++;
                if (iterations > Records.Length)
                {
                    frameIndex = nearestIndex;
                    break;
                }
            }
        }
        else
        {
            int iterations = 0;
            int nearestIndex = aproximateFrameIndex;
            while (record.FrameTime != -1 && record.FrameTime < frameTime)
            {
                frameIndex = IncrementIndex(frameIndex);
                record = Records[frameIndex];

                if (Mathf.Abs(frameTime - Records[nearestIndex].FrameTime) > Mathf.Abs(frameTime - record.FrameTime))
                {
                    nearestIndex = frameIndex;
                }

                iterations++;
                if (iterations > Records.Length)
                {
                    frameIndex = nearestIndex;
                    break;
                }
            }

            if (iterations < Records.Length)
            {
                // The forward walk stops on the first record at or after the target, so stepping
                // back one gives the last earlier record.
                frameIndex = DecrementIndex(frameIndex);
            }
        }

        return frameIndex;
    }

    private int IncrementIndex(int index)
    {
        return (index + 1) % Records.Length;
    }

    private int DecrementIndex(int index)
    {
        return (index - 1 + Records.Length) % Records.Length;
    }

    protected void RecordFrameAtInterval(float time, bool force = false)
    {
        if (nextRecordTime <= time || force)
        {
            RecordObjectState(time);
        }
    }

    protected virtual void RecordObjectState(float time)
    {
        nextRecordTime = time + recordInterval;
        recordedFrames = currentRecordIndex;
        recordingTime = time;
        // Passing the slot by ref lets the subclass fill or replace it in place. The index then
        // wraps to 0 past the end of the array.
        SetRecordValue(time, ref Records[currentRecordIndex]);
        currentRecordIndex = IncrementIndex(currentRecordIndex);
    }
}
