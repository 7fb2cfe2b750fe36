/*
 * Classifies the device by model and answers whether features should be switched off on it.
 * InitPerformance parses SystemInfo.deviceModel into an iOSDeviceType, looks up its class in a
 * fixed table and raises its events. Until then the class reads Fast. Per-feature remote settings
 * arrive as JSON, and the query methods compare either the device type with their device list, or
 * the class with their class or a fallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Performance
{
    /// <summary>
    /// Knows the device's model and speed class, and whether a feature is switched off on it,
    /// either by the scripts' own settings or by the remote settings of that feature.
    /// </summary>
    public class DevicePerformance
    {
        private static DevicePerformance instance;

        /// <summary>
        /// Known models by class; any other device counts as Fast.
        /// </summary>
        private static readonly Dictionary<iOSDeviceType, DevicePerformanceClass> deviceClasses = new Dictionary<iOSDeviceType, DevicePerformanceClass>
        {
            { iOSDeviceType.iPhone4, DevicePerformanceClass.Slow },
            { iOSDeviceType.iPhone4S, DevicePerformanceClass.Slow },
            { iOSDeviceType.iPad2, DevicePerformanceClass.Slow },
            { iOSDeviceType.iPadMini1, DevicePerformanceClass.Slow },
            { iOSDeviceType.iPodTouch5, DevicePerformanceClass.Slow },
            { iOSDeviceType.iPhone5, DevicePerformanceClass.Medium_Slow },
            { iOSDeviceType.iPhone5C, DevicePerformanceClass.Medium_Slow },
            { iOSDeviceType.iPad3, DevicePerformanceClass.Medium_Slow },
            { iOSDeviceType.iPad4, DevicePerformanceClass.Medium_Slow },
            { iOSDeviceType.iPhone5S, DevicePerformanceClass.Medium },
            { iOSDeviceType.iPadMini2, DevicePerformanceClass.Medium },
            { iOSDeviceType.iPadAir, DevicePerformanceClass.Medium },
            { iOSDeviceType.iPhone6, DevicePerformanceClass.Medium },
            { iOSDeviceType.iPhone6Plus, DevicePerformanceClass.Medium }
        };

        /// <summary>
        /// Reads Fast until InitPerformance runs, so earlier queries treat the device as fast.
        /// </summary>
        private DevicePerformanceClass performanceClass = DevicePerformanceClass.Fast;

        public static DevicePerformance Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DevicePerformance();
                }
                return instance;
            }
        }

        public event Action PerformanceInitialized;
        public event Action PerformanceClassChanged;

        public bool IsInitialized { get; private set; }

        public iOSDeviceType DeviceType { get; private set; }

        public DevicePerformanceClass PerformanceClass
        {
            get { return performanceClass; }
            set
            {
                // Assigning the class already held raises nothing.
                if (performanceClass != value)
                {
                    performanceClass = value;
                    OnPerformanceClassChanged();
                }
            }
        }

        /// <summary>
        /// Reads the device model and takes its class; a class other than the one held so far
        /// raises PerformanceClassChanged.
        /// </summary>
        public void InitPerformance()
        {
            iOSDeviceType deviceType;
            // The model string must match a member name exactly, case included. Enum.TryParse also
            // accepts a numeric string. Anything else becomes Unknown.
            DeviceType = Enum.TryParse(SystemInfo.deviceModel, out deviceType) ? deviceType : iOSDeviceType.Unknown;
            DevicePerformanceClass deviceClass;
            // Unlisted models, Unknown included, get Fast; for example, iPhone5 gives Medium_Slow.
            // A first result of Fast raises no PerformanceClassChanged, because Fast is already
            // held.
            PerformanceClass = deviceClasses.TryGetValue(DeviceType, out deviceClass) ? deviceClass : DevicePerformanceClass.Fast;
            // Set after the class, so PerformanceClassChanged handlers on the first call still see
            // IsInitialized as false.
            IsInitialized = true;
            Debug.Log("Device " + SystemInfo.deviceModel + " (" + DeviceType + ") performance class " + performanceClass);
            OnPerformanceInitialized();
        }

        /// <summary>
        /// The remote settings of a feature, given as JSON in the remote parameter
        /// "PERFORMANCE_" + functionality; null when there are none.
        /// </summary>
        public DisabledFunctionalityParams GetRemoteSettings(PerformanceFunctionality functionality)
        {
            // Fetched and parsed again on every call; nothing is cached.
            string json = PluginManagerUtil.GetRemoteParameter("PERFORMANCE_" + functionality);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            // Malformed JSON makes JsonUtility throw, and the exception reaches the caller.
            DisabledFunctionalityParams remoteParams = JsonUtility.FromJson<DisabledFunctionalityParams>(json);
            // Not read from the JSON; the requested feature is stamped on afterwards.
            remoteParams.functionalityType = functionality;
            return remoteParams;
        }

        public bool ContainsCurrentDevice(DisabledFunctionalityParams functionalityParams)
        {
            if (functionalityParams == null || !functionalityParams.DevicesDefined)
            {
                return false;
            }
            // True when any listed device equals DeviceType. A model that failed to parse matches
            // only an entry listing Unknown.
            return Array.Exists(functionalityParams.deviceParams, param => param.deviceType == DeviceType);
        }

        public bool ClassSlowerEqual(DevicePerformanceClass performanceClass)
        {
            // Compares enum values: true when the held class is the given one or has a lower
            // value.
            return PerformanceClass <= performanceClass;
        }

        /// <summary>
        /// Compares with the class the params give, else with the class passed.
        /// </summary>
        public bool ClassSlowerEqual(DisabledFunctionalityParams functionalityParams, DevicePerformanceClass performanceClass)
        {
            if (functionalityParams != null && functionalityParams.ClassDefined)
            {
                // Only the first class entry counts. Remote settings replace the fallback class;
                // they are not combined with it.
                return ClassSlowerEqual(functionalityParams.classParams[0].performanceClass);
            }
            return ClassSlowerEqual(performanceClass);
        }

        public bool ClassSlowerEqual(PerformanceFunctionality functionality, DevicePerformanceClass performanceClass)
        {
            return ClassSlowerEqual(GetRemoteSettings(functionality), performanceClass);
        }

        public bool IsFunctionalityDisabledOnDevice(PerformanceFunctionality functionality)
        {
            // Looks only at the device list; the class in the remote settings plays no part here.
            return ContainsCurrentDevice(GetRemoteSettings(functionality));
        }

        private void OnPerformanceInitialized()
        {
            if (PerformanceInitialized != null)
                PerformanceInitialized();
        }

        private void OnPerformanceClassChanged()
        {
            if (PerformanceClassChanged != null)
                PerformanceClassChanged();
        }
    }
}
