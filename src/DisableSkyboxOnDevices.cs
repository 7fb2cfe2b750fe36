/*
 * Switches the attached camera between skybox and solid-color clearing, depending on whether the
 * performance service matches the current device against the configured devices or class. The
 * decision is recomputed when the app initializes, on its Refresh event and whenever the
 * performance class changes. Each time, the SKYBOX entry is first pulled from remote settings.
 */
using UnityEngine;
using Performance;

public class DisableSkyboxOnDevices : MonoBehaviour
{
    public DevicePerformanceClass disabledPerformanceClass;

    public iOSDeviceType[] disabledDevices;

    /// <summary>
    /// Built once with functionality SKYBOX; remote overrides are written into it and persist for
    /// later checks.
    /// </summary>
    private DisabledFunctionalityParams specifiedFunctionalityParams;

    void Awake()
    {
        DevicePerformance.Instance.PerformanceClassChanged += HandlePerformanceClassChanged;
        ApplicationInitialization.InitializedEvent += HandleInitializedEvent;
        ApplicationInitialization.Refresh += HandleInitializedEvent;
        // Awake also runs the check if initialization has already happened, so startup order does
        // not matter.
        if (ApplicationInitialization.IsInitialized)
        {
            SetSkybox();
        }
    }

    void OnDestroy()
    {
        ApplicationInitialization.Refresh -= HandleInitializedEvent;
        ApplicationInitialization.InitializedEvent -= HandleInitializedEvent;
        if (DevicePerformance.Instance != null)
        {
            DevicePerformance.Instance.PerformanceClassChanged -= HandlePerformanceClassChanged;
        }
    }

    void HandleInitializedEvent()
    {
        SetSkybox();
    }

    void HandlePerformanceClassChanged()
    {
        SetSkybox();
    }
    void SetSkybox()
    {
        InitSpecifiedDevices();
        DisabledFunctionalityParams remoteSettingsParams
            = DevicePerformance.Instance.GetRemoteSettings(specifiedFunctionalityParams.functionalityType);
        // As in the other device filters, remote class params apply only when the remote entry
        // also defines devices.
        if (remoteSettingsParams != null && remoteSettingsParams.DevicesDefined)
        {
            if (remoteSettingsParams.DevicesDefined)
            {
                specifiedFunctionalityParams.deviceParams = remoteSettingsParams.deviceParams;
            }
            if (remoteSettingsParams.ClassDefined)
            {
                specifiedFunctionalityParams.classParams = remoteSettingsParams.classParams;
            }
        }
        if (DevicePerformance.Instance.ContainsCurrentDevice(specifiedFunctionalityParams)
            || DevicePerformance.Instance.ClassSlowerEqual(specifiedFunctionalityParams, disabledPerformanceClass))
        {
            // Matching devices get solid-color clearing instead of the skybox; otherwise Skybox is
            // restored, and it is assigned only when it differs.
            GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
        }
        else if(GetComponent<Camera>().clearFlags != CameraClearFlags.Skybox)
        {
            GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
        }
    }


    void InitSpecifiedDevices()
    {
        if (specifiedFunctionalityParams == null)
        {
            specifiedFunctionalityParams = new DisabledFunctionalityParams();
            specifiedFunctionalityParams.functionalityType = PerformanceFunctionality.SKYBOX;
            specifiedFunctionalityParams.classParams = new DisabledClassParam[]
            {
                new DisabledClassParam(disabledPerformanceClass)
            };
            // Device params follow the inspector list one to one.
            specifiedFunctionalityParams.deviceParams = new DisabledDeviceParam[disabledDevices.Length];
            for (int i = 0; i < disabledDevices.Length; i++)
            {
                specifiedFunctionalityParams.deviceParams[i] = new DisabledDeviceParam(disabledDevices[i]);
            }
        }
    }
}
