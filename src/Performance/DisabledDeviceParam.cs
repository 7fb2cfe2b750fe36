/*
 * Wraps one device type in a serializable object so JsonUtility can read it.
 */
using System;

namespace Performance
{
    [Serializable]
    public class DisabledDeviceParam
    {
        public iOSDeviceType deviceType;

        public DisabledDeviceParam(iOSDeviceType deviceType)
        {
            this.deviceType = deviceType;
        }
    }
}
