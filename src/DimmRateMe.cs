/*
 * Dims the Everything layer through DimmManager while the rate-this-app prompt is open, and clears
 * it on either success or failure, without blocking touches. It relies on DimmManager.Instance
 * being present when these events fire.
 */
using UnityEngine;

public class DimmRateMe : MonoBehaviour 
{
	void Awake ()
	{
		PluginManager.RateThisAppWasOpenEvent += HandleRateThisAppOpenEvent;
        PluginManager.RateThisAppSuccessEvent += HandleRateThisAppSuccessEvent;
        PluginManager.RateThisAppFailEvent += HandleRateThisAppFailEvent;
    }

	void OnDestroy()
	{
		PluginManager.RateThisAppWasOpenEvent -= HandleRateThisAppOpenEvent;
        PluginManager.RateThisAppSuccessEvent -= HandleRateThisAppSuccessEvent;
        PluginManager.RateThisAppFailEvent -= HandleRateThisAppFailEvent;
    }

	void HandleRateThisAppOpenEvent()
	{
		DimmManager.Instance.EnableDimm(false, DimmLayer.Everything);
	}
    void HandleRateThisAppFailEvent()
    {
        DimmManager.Instance.DisableDimm(false, DimmLayer.Everything);
    }
    void HandleRateThisAppSuccessEvent()
    {
        DimmManager.Instance.DisableDimm(false, DimmLayer.Everything);
    }
}
