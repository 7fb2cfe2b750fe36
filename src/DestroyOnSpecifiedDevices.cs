/*
 * Decides from inspector fields, optionally overridden by remote settings, whether the performance
 * service matches the current device or class. The check runs at Start if the service is already
 * initialized, on the later initialization event, and again whenever the performance class
 * changes. OnDestroy removes both subscriptions.
 */
using UnityEngine;
using Performance;

/// <summary>
/// Destroy attached gameobject if the current device is present in specified classes or listed devices 
/// </summary>
public class DestroyOnSpecifiedDevices : MonoBehaviour 
{
	public PerformanceFunctionality functionalityType;
    public DevicePerformanceClass performanceClass;
    public iOSDeviceType[] devices;
    /// <summary>
    /// Created lazily by InitSpecifiedDevices; remote overrides are written into it, so they
    /// persist across later checks.
    /// </summary>
    private DisabledFunctionalityParams specifiedFunctionality;
    
    void Start()
    {
        DevicePerformance.Instance.PerformanceInitialized += HandleInitializedEvent;
        // Because the check runs again on class changes, an object that survived once can still be
        // destroyed later.
        DevicePerformance.Instance.PerformanceClassChanged += HandlePerformanceClassChanged;
        if (DevicePerformance.Instance.IsInitialized)
        {
            CheckDestroy();
        }
    }

    private void HandlePerformanceClassChanged()
    {
        CheckDestroy();
    }

    void OnDestroy()
    {
        DevicePerformance.Instance.PerformanceInitialized -= HandleInitializedEvent;
        DevicePerformance.Instance.PerformanceClassChanged -= HandlePerformanceClassChanged;
    }
    void HandleInitializedEvent()
    {
        CheckDestroy();
    }
    void CheckDestroy()
    {
        InitSpecifiedDevices();
        // With DEFAULT the remote lookup is skipped and only the inspector values apply.
        if (specifiedFunctionality.functionalityType != PerformanceFunctionality.DEFAULT)
        {
            DisabledFunctionalityParams remoteSettingsParams
            = DevicePerformance.Instance.GetRemoteSettings(specifiedFunctionality.functionalityType);
            // Remote class params replace the local ones only when the remote entry also defines
            // devices.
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
            Destroy(gameObject);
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
            // One device param is made for each inspector entry, in the same order.
            specifiedFunctionality.deviceParams = new DisabledDeviceParam[devices.Length];
            for (int i = 0; i < devices.Length; i++)
            {
                specifiedFunctionality.deviceParams[i] = new DisabledDeviceParam(devices[i]);
            }
        }
    }
}
