// Stand-in for the plug-in manager's names of remote-config values that the game reads.
public enum RemoteParamName
{
    DISABLE_CONFIG_GESTURE,
    MODE_POPUP_INTERVAL,
    MORE_TIME_IAP_INCREASE
}
