using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace ParkingGame.DataManagement
{
    /// <summary>
    /// Saves and loads the player's data as JSON documents under IOUtils.DataPath; the folder of a
    /// document must exist before it is saved.
    /// </summary>
    public class DocsDataManager
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            WriteIndented = true,
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() }
        };

        /// <summary>
        /// The document at the path, or null when it is missing or cannot be read.
        /// </summary>
        protected T LoadData<T>(string path) where T : class
        {
            string fullPath = IOUtils.DataPath + path;
            if (!File.Exists(fullPath))
            {
                return null;
            }
            try
            {
                return JsonSerializer.Deserialize<T>(File.ReadAllText(fullPath), options);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Could not read " + fullPath + ": " + e.Message);
                return null;
            }
        }

        protected void SaveData<T>(string path, T data)
        {
            File.WriteAllText(IOUtils.DataPath + path, JsonSerializer.Serialize(data, options));
        }
    }
}
