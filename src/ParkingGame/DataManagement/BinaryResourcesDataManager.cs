using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace ParkingGame.DataManagement
{
    /// <summary>
    /// Loads data shipped with the game from a Resources file. Free-form values keep their types:
    /// a whole number is an int, a number with a fraction a float, text a string, a list of number
    /// lists a float[][], a list of whole numbers an int[], another list an object[].
    /// </summary>
    public class BinaryResourcesDataManager
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            Converters = { new JsonStringEnumConverter(), new PlainValueConverter() }
        };

        /// <summary>
        /// The resource's data, or null when there is no such resource.
        /// </summary>
        protected T LoadData<T>(string path) where T : class
        {
            TextAsset asset = Resources.Load(path) as TextAsset;
            if (asset == null)
            {
                Debug.LogWarning("No resource " + path);
                return null;
            }
            return JsonSerializer.Deserialize<T>(asset.text, options);
        }

        private class PlainValueConverter : JsonConverter<object>
        {
            public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                switch (reader.TokenType)
                {
                    case JsonTokenType.String:
                        return reader.GetString();
                    case JsonTokenType.True:
                        return true;
                    case JsonTokenType.False:
                        return false;
                    case JsonTokenType.Number:
                        int whole;
                        if (reader.TryGetInt32(out whole))
                            return whole;
                        return reader.GetSingle();
                    case JsonTokenType.StartArray:
                        List<object> items = JsonSerializer.Deserialize<List<object>>(ref reader, options);
                        // A list of number lists (a curve's points) is a float[][].
                        if (items.Count > 0 && items.TrueForAll(item => item is Array))
                            return items.ConvertAll(item => ToFloats((Array)item)).ToArray();
                        // A list of whole numbers is an int array.
                        if (items.Count > 0 && items.TrueForAll(item => item is int))
                            return items.ConvertAll(item => (int)item).ToArray();
                        return items.ToArray();
                    default:
                        return JsonSerializer.Deserialize<Dictionary<string, object>>(ref reader, options);
                }
            }

            public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
            {
                JsonSerializer.Serialize(writer, value, value.GetType(), options);
            }

            private static float[] ToFloats(Array numbers)
            {
                float[] floats = new float[numbers.Length];
                for (int i = 0; i < floats.Length; i++)
                    floats[i] = Convert.ToSingle(numbers.GetValue(i));
                return floats;
            }
        }
    }
}
