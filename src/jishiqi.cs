using UnityEngine;

/// <summary>
/// Shows a short message to the player, such as "no ad available", for a few seconds.
/// </summary>
public class jishiqi : Singleton<jishiqi>
{
    public float showTime = 2f;

    public string Message { get; private set; }

    private float hideTime;

    public void ShowDialog1(string message)
    {
        Message = message;
        hideTime = Time.realtimeSinceStartup + showTime;
        Debug.Log("Dialog: " + message);
    }

    void Update()
    {
        if (Message != null && Time.realtimeSinceStartup >= hideTime)
        {
            Message = null;
        }
    }
}
