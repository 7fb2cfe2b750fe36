// Stand-in for UnityEngine.JsonUtility: JSON over the public fields of serializable classes.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() }
        };

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }

    public static class SystemInfo
    {
        /// <summary>The device's model, as UnityEngine.Host reports it.</summary>
        public static string deviceModel { get { return Host.DeviceModel; } }
    }
}
