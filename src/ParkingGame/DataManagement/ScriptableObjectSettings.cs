using UnityEngine;

namespace ParkingGame.DataManagement
{
    /// <summary>
    /// Base of the settings assets shipped in Resources.
    /// </summary>
    public class ScriptableObjectSettings : ScriptableObject
    {
        /// <summary>
        /// The asset at fileSubdirectory + fileName under Resources, or null when there is none.
        /// </summary>
        protected static T LoadSettingsResource<T>(string fileName, string fileSubdirectory) where T : ScriptableObjectSettings
        {
            return Resources.Load<T>(fileSubdirectory + fileName);
        }
    }
}
