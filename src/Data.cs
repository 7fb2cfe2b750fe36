using System;

/// <summary>
/// The SDK's answer to a state query: the queried id, its state and the interval it asks for.
/// </summary>
[Serializable]
public class Data
{
    public string id;
    public string state;
    public string timeInterval;
}
