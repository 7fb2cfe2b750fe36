// Stand-in for the music-streaming ad SDK's config and geolocation DTOs
// (WelrozaMusicStreaming.Serializables), read from its JSON config.
using System;
using System.Collections.Generic;

namespace WelrozaMusicStreaming.Serializables
{
    /// <summary>One request address of a network; type is "preroll" or "midroll".</summary>
    [Serializable]
    public class Urls
    {
        public string type;
        public string url;
    }

    [Serializable]
    public class TargetSpot
    {
        public List<Urls> urls;
        public int priority;
        public string vastversion;
    }

    [Serializable]
    public class TritonDigital
    {
        public List<Urls> urls;
        public int priority;
        public string vastversion;
    }

    [Serializable]
    public class Instreamatic
    {
        public List<Urls> urls;
        public int priority;
        public string vastversion;
    }

    /// <summary>The user's location as the geolocation lookup answers it; query is the user's IP.</summary>
    [Serializable]
    public class GeoLocationRoot
    {
        public string query;
        public string countryCode;
        public string zip;
        public string timezone;
        public float lat;
        public float lon;
    }
}
