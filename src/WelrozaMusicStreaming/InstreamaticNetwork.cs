/*
 * Configures an ad network from serialized settings. The constructor picks the preroll and midroll
 * request addresses out of the supplied list, then copies the priority, VAST version and GDPR
 * region flag. It then sets the listener details and builds the final addresses. BuildUrls must
 * run after the addresses are chosen, because it fills consent placeholders inside them.
 * GetRequestUrl then hands out the finished address for an ad type.
 */
using System;
using WelrozaMusicStreaming.Enums;
using WelrozaMusicStreaming.Serializables;
using UnityEngine;

namespace WelrozaMusicStreaming
{
    public class InstreamaticNetwork : AdNetworkBase
    {
        public InstreamaticNetwork(Serializables.Instreamatic data)
        {
            // Set ad url
            try
            {
                if (data.urls.Count > 0)
                {
                    foreach (var url in data.urls)
                    {
                        // Matching is case-sensitive, entries of any other type are ignored, and
                        // if a type appears twice the later entry wins.
                        if (url.type.Equals("preroll"))
                        {
                            m_prerollUrl = url.url;
                        }
                        else if (url.type.Equals("midroll"))
                        {
                            m_midrollUrl = url.url;
                        }
                    }
                }
            }
            catch (NullReferenceException e)
            {
                // Only null references met while walking the list are caught here; the settings
                // below are still applied afterwards.
                Debug.LogWarning("Couldn't get Instreamatic ad urls: " + e);
                VAnalytics.Instance.SendInfo("Error parsing Instreamatic ad url");
            }

            m_priority = data.priority;
            m_VASTVersion = data.vastversion;
            m_userInEURegion = VSettings.GDPRInEffect;

            SetListenerType();
            SetListenerId();
            BuildUrls();
        }

        public override string GetProviderName()
        {
            return "Instreamatic";
        }

        protected sealed override void SetListenerType()
        {
            base.SetListenerType();
            // With ad tracking off, "app" replaces whatever listener type the base call set.
            if (!VSettings.IsAdTrackingEnabled)
            {
                m_listenerType = "app";
            }
        }

        protected sealed override void SetListenerId()
        {
            base.SetListenerId();
        }

        public override string GetRequestUrl(AdType adType)
        {
            switch (adType)
            {
                case AdType.Preroll:
                    return m_prerollUrl;
                // Every type other than Preroll gets the midroll address.
                default:
                    return m_midrollUrl;
            }
        }

        protected sealed override void BuildUrls()
        {
            base.BuildUrls();

            // Each placeholder is replaced everywhere it appears. With consent given, BOOL becomes
            // "true" and INT becomes "1", otherwise "false" and "0".
            m_prerollUrl = m_prerollUrl.Replace("<<<GDPR_BOOL>>>", VSettings.GDPRConsent ? "true" : "false");
            m_prerollUrl = m_prerollUrl.Replace("<<<GDPR_INT>>>", VSettings.GDPRConsent ? "1" : "0");
            m_prerollUrl = m_prerollUrl.Replace("<<<GDPR_STRING>>>", VSettings.GDPRConsentString);

            m_midrollUrl = m_midrollUrl.Replace("<<<GDPR_BOOL>>>", VSettings.GDPRConsent ? "true" : "false");
            m_midrollUrl = m_midrollUrl.Replace("<<<GDPR_INT>>>", VSettings.GDPRConsent ? "1" : "0");
            m_midrollUrl = m_midrollUrl.Replace("<<<GDPR_STRING>>>", VSettings.GDPRConsentString);
        }
    }
}
