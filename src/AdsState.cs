using System;

/// <summary>
/// The SDK's report of an ad's state.
/// </summary>
[Serializable]
public class AdsState
{
    public string id;
    public string state;
}
