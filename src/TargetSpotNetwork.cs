/*
 * Builds the TargetSpot ad request URLs from server config. The constructor takes the preroll and
 * midroll URLs from the data and stores the priority and VAST version. It then runs
 * SetListenerType, SetListenerId and BuildUrls in that order, so geolocation and GDPR parameters
 * are added once to both stored URLs. GetRequestUrl adds per-request parameters to a copy of the
 * stored URL each time it is called.
 */
using System;
using UnityEngine;
using WelrozaMusicStreaming;
using WelrozaMusicStreaming.Enums;
using WelrozaMusicStreaming.Serializables;

public class TargetSpotNetwork : AdNetworkBase
{
	public TargetSpotNetwork(TargetSpot data)
	{
		try
		{
			// An entry whose type is exactly "preroll" or "midroll" sets that URL. A later entry
			// of the same type overwrites an earlier one, and other types are ignored. A null list
			// or type throws NullReferenceException, which is caught below and keeps any URLs
			// already set.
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
			Debug.LogWarning("Couldn't get TargetSpot ad urls: " + ex);
			VAnalytics.Instance.SendInfo("Error parsing TargetSpot ad url");
		}
		this.m_priority = data.priority;
		this.m_VASTVersion = data.vastversion;
		// The EU flag starts from the GDPR setting, and BuildUrls may replace it with a timezone
		// test.
		this.m_userInEURegion = VSettings.GDPRInEffect;
		this.SetListenerType();
		this.SetListenerId();
		this.BuildUrls();
	}

	public override string GetProviderName()
	{
		return "TargetSpot";
	}

	protected override sealed void SetListenerType()
	{
		base.SetListenerType();
		// Without ad tracking, the listener type is set to "app", whatever the base chose.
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
		string prerollUrl = string.Empty;
		// Any type other than Preroll uses the midroll URL. Each completed ad id is appended as
		// fid[], so ids a and b give "&fid[]=a&fid[]=b". The cachebuster placeholder becomes the
		// current timestamp, and the stored field is left unchanged.
		if (adType != AdType.Preroll)
		{
			string midrollUrl = this.m_midrollUrl;
			foreach (string completedAd in this.m_completedAds)
			{
				midrollUrl = midrollUrl + "&fid[]=" + completedAd;
			}
			return midrollUrl.Replace("<<<CACHEBUSTER>>>", VUtils.GetTimestamp().ToString());
		}
		prerollUrl = this.m_prerollUrl;
		foreach (string completedAd in this.m_completedAds)
		{
			prerollUrl = prerollUrl + "&fid[]=" + completedAd;
		}
		return prerollUrl.Replace("<<<CACHEBUSTER>>>", VUtils.GetTimestamp().ToString());
	}

	protected override sealed void BuildUrls()
	{
		base.BuildUrls();
		if (VSettings.UseGeolocation && VSettings.GeoLocation != null)
		{
			GeoLocationRoot geoLocation = VSettings.GeoLocation;
			// A timezone such as "Europe/Paris" lowercases to contain "europe" and marks the user
			// as in the EU.
			this.m_userInEURegion = geoLocation.timezone.ToLower().Contains("europe");
			this.m_prerollUrl = this.m_prerollUrl + "&ip=" + geoLocation.query;
			this.m_prerollUrl = this.m_prerollUrl + "&lat=" + geoLocation.lat;
			this.m_prerollUrl = this.m_prerollUrl + "&lon=" + geoLocation.lon;
			this.m_midrollUrl = this.m_midrollUrl + "&ip=" + geoLocation.query;
			this.m_midrollUrl = this.m_midrollUrl + "&lat=" + geoLocation.lat;
			this.m_midrollUrl = this.m_midrollUrl + "&lon=" + geoLocation.lon;
			// This is a substring test, so any country code containing "US" adds the zip.
			if (geoLocation.countryCode.Contains("US"))
			{
				this.m_prerollUrl = this.m_prerollUrl + "&zip=" + geoLocation.zip;
				this.m_midrollUrl = this.m_midrollUrl + "&zip=" + geoLocation.zip;
			}
		}
		if (this.m_userInEURegion)
		{
			// gdpr is 1 when GDPR is in effect and 0 otherwise, and the consent string is added
			// either way.
			this.m_prerollUrl = this.m_prerollUrl + "&gdpr=" + ((!VSettings.GDPRInEffect) ? "0" : "1");
			this.m_prerollUrl = this.m_prerollUrl + "&gdpr_consent=" + VSettings.GDPRConsentString;
			this.m_midrollUrl = this.m_midrollUrl + "&gdpr=" + ((!VSettings.GDPRInEffect) ? "0" : "1");
			this.m_midrollUrl = this.m_midrollUrl + "&gdpr_consent=" + VSettings.GDPRConsentString;
		}
	}
}
