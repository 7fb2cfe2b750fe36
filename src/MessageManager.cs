using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Counts down before a paused level goes on. The countdown runs in real time, since the paused
/// level stops game time.
/// </summary>
public class MessageManager : MonoBehaviour
{
    private static MessageManager instance;

    /// <summary>
    /// The scene's MessageManager; one is made in the scene when there is none.
    /// </summary>
    public static MessageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MessageManager>();
                if (instance == null)
                {
                    instance = new GameObject("MessageManager").AddComponent<MessageManager>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Seconds counted down.
    /// </summary>
    public int countDownSeconds = 3;

    public bool CountDownRunning { get; private set; }

    /// <summary>
    /// Starts the countdown afresh, also when one is running.
    /// </summary>
    public void PlayCountDown()
    {
        StopCoroutine("CountDown");
        CountDownRunning = true;
        StartCoroutine("CountDown");
    }

    /// <summary>
    /// Stops a running countdown, which is then canceled; without one it does nothing.
    /// </summary>
    public void StopCountDown()
    {
        if (CountDownRunning)
        {
            StopCoroutine("CountDown");
            CountDownRunning = false;
            OnCountdownCanceled();
        }
    }

    private IEnumerator CountDown()
    {
        float end = Time.realtimeSinceStartup + countDownSeconds;
        while (Time.realtimeSinceStartup < end)
        {
            yield return null;
        }
        CountDownRunning = false;
        OnCountdownFinished();
    }

    public event Action CountdownFinished;

    private void OnCountdownFinished()
    {
        if (CountdownFinished != null)
            CountdownFinished();
    }

    public event Action CountdownCanceled;

    private void OnCountdownCanceled()
    {
        if (CountdownCanceled != null)
            CountdownCanceled();
    }
}
