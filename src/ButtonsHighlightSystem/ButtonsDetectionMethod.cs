namespace ButtonsHighlightSystem
{
    /// <summary>
    /// How a button counts as lying in an area around another: INTERSECTING_BOUNDS when its bounds
    /// touch the area, INTERSECTING_POINT when its centre lies in it, MIXED when it covers at least
    /// k_MIN_PERCENT_OF_AREA_TO_BE_DETECTED of the area or its centre lies in it. DEFAULT takes
    /// ButtonsHighlightManager's setting.
    /// </summary>
    public enum ButtonsDetectionMethod
    {
        DEFAULT,
        INTERSECTING_BOUNDS,
        INTERSECTING_POINT,
        MIXED
    }
}
