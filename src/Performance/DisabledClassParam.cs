/*
 * Wraps one performance class in a serializable object, which JsonUtility needs in order to read
 * it from JSON.
 */
using System;

namespace Performance
{
    [Serializable]
    public class DisabledClassParam
    {
        public DevicePerformanceClass performanceClass;

        public DisabledClassParam(DevicePerformanceClass performanceClass)
        {
            this.performanceClass = performanceClass;
        }
    }
}
