// Stand-in for the plug-in manager's remote-config reader. The remote config is a set of named
// string values; none is downloaded here, so every lookup gives its default unless a test has put
// a value in RemoteParameters.
using System.Collections.Generic;
using System.Globalization;

public static class PluginManagerUtil
{
    public static readonly Dictionary<string, string> RemoteParameters = new Dictionary<string, string>();

    public static string GetRemoteParameter(string key)
    {
        string value;
        return RemoteParameters.TryGetValue(key, out value) ? value : null;
    }

    public static string GetRemoteParameter(RemoteParamName key)
    {
        return GetRemoteParameter(key.ToString());
    }

    public static bool GetRemoteParamBool(string key, bool defaultValue)
    {
        bool value;
        return bool.TryParse(GetRemoteParameter(key), out value) ? value : defaultValue;
    }

    public static bool GetRemoteParamBool(RemoteParamName key)
    {
        return GetRemoteParamBool(key.ToString(), false);
    }

    public static int GetRemoteParameterInt(RemoteParamName key, int defaultValue)
    {
        int value;
        return int.TryParse(GetRemoteParameter(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static float GetRemoteParameterFloat(RemoteParamName key, float defaultValue)
    {
        float value;
        return float.TryParse(GetRemoteParameter(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }
}
