using UnityEngine;

public class PMConsentBinding : MonoBehaviour
{
	//store visibility of consent layer
	//this is to prevent multiple call of consent
	public static bool isConsentVisible;

	private static void _PMConsentShow( string consentUrl, float timeout)
	{
		// Only the first call flips the flag; repeat calls leave it set.
		if (isConsentVisible == false)
		{
			isConsentVisible = true;
		}
	}

	public static void SetInitialPopup(bool isInitial)
	{
	}
	/// <Summary>
	/// Initialize, called when we open consent page
	/// use to prevent twice opening
	/// <Summary>
	public static void ShowConsent(string consentUrl, float timeout)
	{
		string strOS = "Android";
		// Parameters are appended with '&', so consentUrl must already carry a query string; e.g.
		// a 1080x1920 phone gives "&lang=English&device=phone&width=1080&height=1920&os=Android".
		consentUrl = consentUrl + "&lang=" + Application.systemLanguage + "&device=" + (BRANODEX.Utils.PMNativeUtils.IsTablet() ? "tablet" : "phone") + "&width=" + Screen.width + "&height=" + Screen.height + "&os=" + strOS;

		if (BRANODEX.Utils.PMLogger.DEBUG)
			BRANODEX.Utils.PMLogger.Log("PMConsentBinding _PMConsentShow: " + consentUrl + " timeout=" + timeout);
		_PMConsentShow(consentUrl, timeout);
		// Stays true until OnConsentClosed or Initialize resets it.
		isConsentVisible = true;
	}

	/// <Summary>
	/// called when we close consent page
	/// use to prevent twice opening
	/// <Summary>
	public static void OnConsentClosed()
	{
		isConsentVisible = false;
	}

	/// <Summary>
	/// Initialize, called every time we do showPage
	/// use to prevent twice opening
	/// <Summary>
	public static void Initialize()
	{
		isConsentVisible = false;
	}
}
