/*
 * Builds the Triton Digital ad request URLs from server config. The constructor picks the preroll
 * and midroll URLs, stores the priority and VAST version, and seeds the EU flag from the GDPR
 * setting. It then sets the listener type and id, and BuildUrls appends geolocation, agent-os and
 * GDPR parameters once. GetRequestUrl returns the stored URLs unchanged.
 */
using System;
using UnityEngine;
using WelrozaMusicStreaming;
using WelrozaMusicStreaming.Enums;
using WelrozaMusicStreaming.Serializables;

public class TritonDigitalNetwork : AdNetworkBase
{
	public TritonDigitalNetwork(TritonDigital data)
	{
		try
		{
			// For each type, the last matching entry wins and other types are ignored. A null list
			// or type is caught below.
			if (data.urls.Count > 0)
			{
				foreach (Urls urls in data.urls)
				{
					if (urls.type.Equals("preroll"))
					{
						this.m_prerollUrl = urls.url;
					}
					if (urls.type.Equals("midroll"))
					{
						this.m_midrollUrl = urls.url;
					}
				}
			}
		}
		catch (NullReferenceException ex)
		{
			Debug.LogWarning("Couldn't get Triton Digital ad urls: " + ex);
			VAnalytics.Instance.SendInfo("Error parsing Triton Digital ad url");
		}
		this.m_priority = data.priority;
		this.m_VASTVersion = data.vastversion;
		this.m_userInEURegion = VSettings.GDPRInEffect;
		this.SetListenerType();
		this.SetListenerId();
		this.BuildUrls();
	}

	public override string GetProviderName()
	{
		return "TritonDigital";
	}

	protected override sealed void SetListenerType()
	{
		base.SetListenerType();
		if (!VSettings.IsAdTrackingEnabled)
		{
			this.m_listenerType = "app";
		}
	}

	protected override sealed void SetListenerId()
	{
		base.SetListenerId();
	}

	public override string GetRequestUrl(AdType adType)
	{
		// Any ad type other than Preroll gets the midroll URL. No cachebuster or completed-ad ids
		// are added per request.
		if (adType != AdType.Preroll)
		{
			return this.m_midrollUrl;
		}
		return this.m_prerollUrl;
	}

	protected override sealed void BuildUrls()
	{
		base.BuildUrls();
		if (VSettings.UseGeolocation && VSettings.GeoLocation != null)
		{
			GeoLocationRoot geoLocation = VSettings.GeoLocation;
			// With geolocation in use, the EU flag is replaced by a timezone test, for example
			// "Europe/Madrid" gives true.
			this.m_userInEURegion = geoLocation.timezone.ToLower().Contains("europe");
			this.m_prerollUrl = this.m_prerollUrl + "&country=" + geoLocation.countryCode;
			this.m_prerollUrl = this.m_prerollUrl + "&postalcode=" + geoLocation.zip;
			this.m_midrollUrl = this.m_midrollUrl + "&country=" + geoLocation.countryCode;
			this.m_midrollUrl = this.m_midrollUrl + "&postalcode=" + geoLocation.zip;
		}
		// agent-os=android is added to both URLs whether or not geolocation is used.
		this.m_prerollUrl += "&agent-os=android";
		this.m_midrollUrl += "&agent-os=android";
		if (this.m_userInEURegion)
		{
			// gdpr is 1 or 0 to match the GDPR setting and is sent only for users judged to be in
			// the EU.
			this.m_prerollUrl = this.m_prerollUrl + "&gdpr=" + ((!VSettings.GDPRInEffect) ? "0" : "1");
			this.m_prerollUrl = this.m_prerollUrl + "&gdpr_consent=" + VSettings.GDPRConsentString;
			this.m_midrollUrl = this.m_midrollUrl + "&gdpr=" + ((!VSettings.GDPRInEffect) ? "0" : "1");
			this.m_midrollUrl = this.m_midrollUrl + "&gdpr_consent=" + VSettings.GDPRConsentString;
		}
	}
}
