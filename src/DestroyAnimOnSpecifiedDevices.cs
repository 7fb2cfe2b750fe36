/*
 * Removes the Animation component from its object when the performance service reports that the
 * current device matches a configured device list or performance class. Start subscribes to the
 * initialization event and also checks at once, so the check runs whether the service becomes
 * ready before or after this component starts. CheckDestroy builds the local parameters lazily,
 * lets remote settings replace them, and then asks the service to decide.
 */
using UnityEngine;
using Performance;

public class DestroyAnimOnSpecifiedDevices : MonoBehaviour {
	public PerformanceFunctionality functionalityType;
	public DevicePerformanceClass performanceClass;
	public iOSDeviceType[] devices;
	/// <summary>
	/// Built once from the inspector fields and then changed in place by remote settings, so later
	/// checks reuse the overridden lists.
	/// </summary>
	private DisabledFunctionalityParams specifiedFunctionality;
	
	// Use this for initialization
	void Start () {
		DevicePerformance.Instance.PerformanceInitialized += HandleInitializedEvent;
	    if (DevicePerformance.Instance.IsInitialized)
	    {
	        CheckDestroy();
	    }
    }


    void OnDestroy()
    {
        DevicePerformance.Instance.PerformanceInitialized -= HandleInitializedEvent;
    }
	void HandleInitializedEvent()
	{
	    CheckDestroy();
	}
    void CheckDestroy()
    {
        InitSpecifiedDevices();
        // With DEFAULT the remote lookup is skipped and only the inspector values are used.
        if (specifiedFunctionality.functionalityType != PerformanceFunctionality.DEFAULT)
        {
            DisabledFunctionalityParams remoteSettingsParams
            = DevicePerformance.Instance.GetRemoteSettings(specifiedFunctionality.functionalityType);
            Debug.Log(specifiedFunctionality.functionalityType + ":" + (remoteSettingsParams == null));
            // Remote class params are adopted only when the remote entry also defines devices.
            if (remoteSettingsParams != null && remoteSettingsParams.DevicesDefined)
            {
                if (remoteSettingsParams.DevicesDefined)
                {
                    specifiedFunctionality.deviceParams = remoteSettingsParams.deviceParams;
                }
                if (remoteSettingsParams.ClassDefined)
                {
                    specifiedFunctionality.classParams = remoteSettingsParams.classParams;
                }
            }
        }
        if (DevicePerformance.Instance.ContainsCurrentDevice(specifiedFunctionality)
            || DevicePerformance.Instance.ClassSlowerEqual(specifiedFunctionality, performanceClass))
        {
            // Only the Animation component is destroyed; the object itself stays.
            Destroy(gameObject.GetComponent<Animation>());
        }
    }

    void InitSpecifiedDevices()
    {
        if (specifiedFunctionality == null)
        {
            specifiedFunctionality = new DisabledFunctionalityParams();
            specifiedFunctionality.functionalityType = functionalityType;
            specifiedFunctionality.classParams = new DisabledClassParam[]
            {
                new DisabledClassParam(performanceClass)
            };
            specifiedFunctionality.deviceParams = new DisabledDeviceParam[devices.Length];
            for (int i = 0; i < devices.Length; i++)
            {
                specifiedFunctionality.deviceParams[i] = new DisabledDeviceParam(devices[i]);
            }
        }
    }
}
