// Stand-in for the music-streaming ad SDK's settings. They hold what the app sets when it starts
// the SDK: GDPR and consent, ad tracking and the geolocation (no lookup is made here, so there is
// none until it is set).
using WelrozaMusicStreaming.Serializables;

namespace WelrozaMusicStreaming
{
    public static class VSettings
    {
        public static bool GDPRInEffect { get; set; }
        public static bool GDPRConsent { get; set; }
        public static string GDPRConsentString { get; set; } = string.Empty;
        public static bool IsAdTrackingEnabled { get; set; }
        public static string AdvertisingId { get; set; } = string.Empty;
        public static bool UseGeolocation { get; set; }
        public static GeoLocationRoot GeoLocation { get; set; }
    }
}
