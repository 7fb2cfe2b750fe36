// Stand-in for the plug-in manager's names of the integer prefs it syncs for the game.
namespace PluginManagement
{
    public enum PrefNamesInt
    {
        RetryCountSinceModePopup
    }
}
