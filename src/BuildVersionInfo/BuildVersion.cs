using UnityEngine;

namespace BuildVersionInfo
{
    /// <summary>
    /// Reads the version of the running build once at startup and logs it.
    /// </summary>
    public class BuildVersion : MonoBehaviour
    {
        public string Version { get; private set; }

        public void Init()
        {
            Version = typeof(BuildVersion).Assembly.GetName().Version.ToString();
            Debug.Log("Build version " + Version);
        }
    }
}
