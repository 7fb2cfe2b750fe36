namespace Performance
{
    /// <summary>
    /// Device speed classes, ordered from the slowest to the fastest.
    /// </summary>
    public enum DevicePerformanceClass
    {
        Slow,
        Medium_Slow,
        Medium,
        Fast
    }
}
