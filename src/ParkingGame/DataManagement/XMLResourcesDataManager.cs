using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace ParkingGame.DataManagement
{
    /// <summary>
    /// Loads data shipped with the game from an XML Resources file.
    /// </summary>
    public class XMLResourcesDataManager
    {
        /// <summary>
        /// The resource's data, or null when there is no such resource.
        /// </summary>
        protected T LoadData<T>(string path) where T : class
        {
            TextAsset asset = Resources.Load(path) as TextAsset;
            if (asset == null)
            {
                return null;
            }
            using (StringReader reader = new StringReader(asset.text))
            {
                return new XmlSerializer(typeof(T)).Deserialize(reader) as T;
            }
        }
    }
}
