/*
 * Counts calls in a remote-prefs integer and allows an action once the count reaches an interval.
 * The interval is read from a remote parameter, falling back to the default.
 */
using PluginAgents;
using PluginManagement;
public class IntervalAction
{
    public IntervalAction(PrefNamesInt prefName, RemoteParamName remoteParam, int defaultInterval)
    {
        IntervalPrefName = prefName.ToString();
        RemoteParamName = remoteParam;
        DefaultInterval = defaultInterval;
    }

    public string IntervalPrefName { get; private set; }
    public int DefaultInterval { get; private set; }
    public RemoteParamName RemoteParamName { get; private set; }

    public bool CanDoAction()
    {
        var currInterval = RemotePrefsAgent.GetInt(IntervalPrefName);
        currInterval++;
        RemotePrefsAgent.SetInt(IntervalPrefName, currInterval);

        var paramInterval = PluginManagerUtil.GetRemoteParameterInt(RemoteParamName,DefaultInterval);

        // A zero or negative interval disables the action, while the count keeps growing. Example:
        // with interval 3, the calls return false, false, then true, and the count resets to 0.
        if (paramInterval <= 0 || currInterval < paramInterval)
        {
            return false;
        }

        Reset();
        return true;
    }

    public void Reset()
    {
        RemotePrefsAgent.SetInt(IntervalPrefName, 0);
    }

    /// <summary>
    /// Takes back one counted call; from zero the count goes to -1.
    /// </summary>
    public void DecrementActionCount()
    {
        var currInterval = RemotePrefsAgent.GetInt(IntervalPrefName);
        currInterval --;
        RemotePrefsAgent.SetInt(IntervalPrefName, currInterval);
    }
}
