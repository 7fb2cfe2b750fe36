// Stand-in for the music-streaming ad SDK's enums (WelrozaMusicStreaming.Enums).
namespace WelrozaMusicStreaming.Enums
{
    /// <summary>Where an audio ad plays: before the stream or during it.</summary>
    public enum AdType
    {
        Preroll,
        Midroll
    }
}
