using System;

namespace Performance
{
    /// <summary>
    /// Where a feature is switched off: on devices of the listed models, and on devices at or below
    /// the listed class.
    /// </summary>
    [Serializable]
    public class DisabledFunctionalityParams
    {
        public PerformanceFunctionality functionalityType;
        public DisabledClassParam[] classParams;
        public DisabledDeviceParam[] deviceParams;

        public DisabledFunctionalityParams()
        {
        }

        public bool DevicesDefined
        {
            get { return deviceParams != null && deviceParams.Length > 0; }
        }

        public bool ClassDefined
        {
            get { return classParams != null && classParams.Length > 0; }
        }
    }
}
