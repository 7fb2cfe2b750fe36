// Stand-in for the core of the music-streaming ad SDK (WelrozaMusicStreaming): the base of its
// audio-ad networks. The SDK hands each network its config; the network builds its preroll and
// midroll request addresses from it. Nothing here requests, fetches or plays an ad.
using System.Collections.Generic;
using WelrozaMusicStreaming.Enums;

namespace WelrozaMusicStreaming
{
    public abstract class AdNetworkBase
    {
        protected string m_prerollUrl;
        protected string m_midrollUrl;
        protected int m_priority;
        protected string m_VASTVersion;
        protected bool m_userInEURegion;
        protected string m_listenerType;
        protected string m_listenerId;

        /// <summary>The ids of the ads this network played to the end; none are played here.</summary>
        protected readonly List<string> m_completedAds = new List<string>();

        public abstract string GetProviderName();

        public abstract string GetRequestUrl(AdType adType);

        /// <summary>The listener is known by the advertising id when ad tracking is allowed.</summary>
        protected virtual void SetListenerType()
        {
            m_listenerType = VSettings.IsAdTrackingEnabled ? "gaid" : "app";
        }

        protected virtual void SetListenerId()
        {
            m_listenerId = VSettings.IsAdTrackingEnabled ? VSettings.AdvertisingId : string.Empty;
        }

        /// <summary>The core adds nothing to the addresses; each network appends its own values.</summary>
        protected virtual void BuildUrls()
        {
        }
    }
}
