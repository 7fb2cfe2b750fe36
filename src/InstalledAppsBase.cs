/*
 * Keeps a lazily created singleton list of app IDs that are reported as not installed. InitIDList
 * subscribes to the plugin callback and asks the plugin to check the fixed ID list. The handler
 * rebuilds the not-installed list from the IDs the plugin returns and logs both lists. It
 * unsubscribes in finally, so it handles one reply per request.
 */
using System;
using System.Linq;
using UnityEngine;

public class InstalledAppsBase
{
    //-- singleton
    private static InstalledAppsBase instance;

    /// <summary>
    /// Starts equal to idsToCheck, so before the callback arrives every checked ID reads as not
    /// installed.
    /// </summary>
    private string[] notInstalledIDs = new string[] {  "705114110", "732814357", "750902893", "696583035",
                                                "732804730", "722231117", "664619960" };

    private string[] idsToCheck = new string[] {    "705114110", "732814357", "750902893", "696583035",
                                                "732804730", "722231117", "664619960" };

    public string[] NotInstalledIDs { get { return this.notInstalledIDs; } }

    public static InstalledAppsBase Instance { get { if (instance == null) { instance = new InstalledAppsBase(); } return instance; } }

    public void InitIDList()
    {
        PluginManager.CheckAppsInstalledEvent += HandleCheckAppsInstalledEvent;
        PluginManager.CheckThatAppsAreInstalled(this.idsToCheck);
    }

    private void HandleCheckAppsInstalledEvent(string[] value)
    {
        try
        {
            string debug = "!!!!!!!!!!!!!!!!!!!!!!!!!!!!!received values:\n";
            for (int i = 0; i < value.Length; i++)
            {
                debug += value[i] + "\n";
            }
            UnityEngine.Debug.Log(debug);

            // The reply holds the installed IDs, and every checked ID missing from it is copied in
            // order. Example: seven IDs checked and two returned leaves five.
            this.notInstalledIDs = new string[this.idsToCheck.Length - value.Length];
            int j = 0;
            for (int i = 0; i < this.idsToCheck.Length; i++) if (!value.Contains(this.idsToCheck[i])) { this.notInstalledIDs[j] = this.idsToCheck[i]; j++; }

            if (this.notInstalledIDs.Length == 0) { UnityEngine.Debug.Log("NOT INSTALLED EMPTY"); }

            debug = "processed values:\n";
            for (int i = 0; i < this.notInstalledIDs.Length; i++)
            {
                debug += this.notInstalledIDs[i] + "\n";
            }
            UnityEngine.Debug.Log(debug);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("[ InstAppBase ] >>> : " + e.Message);

        }
        finally
        {
            PluginManager.CheckAppsInstalledEvent -= HandleCheckAppsInstalledEvent;
        }
    }

    /// <summary>
    /// Only IDs in the not-installed list return false, so any ID outside the checked list counts
    /// as installed.
    /// </summary>
    public bool IsAppInstalled(string appID)
    {
        for (int i = 0; i < this.notInstalledIDs.Length; i++) { if (this.notInstalledIDs[i] == appID) { return false; } }
        return true;
    }
}
