namespace Performance
{
    /// <summary>
    /// Features that can be switched off on slow or listed devices; DEFAULT takes no remote settings.
    /// </summary>
    public enum PerformanceFunctionality
    {
        DEFAULT,
        LIGHTMAPS,
        SKYBOX
    }
}
