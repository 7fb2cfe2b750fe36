namespace Performance
{
    /// <summary>
    /// Device models, named as the device reports its model.
    /// </summary>
    public enum iOSDeviceType
    {
        Unknown,
        iPhone4,
        iPhone4S,
        iPhone5,
        iPhone5C,
        iPhone5S,
        iPhone6,
        iPhone6Plus,
        iPhone6S,
        iPad2,
        iPad3,
        iPad4,
        iPadMini1,
        iPadMini2,
        iPadAir,
        iPadAir2,
        iPodTouch5
    }
}
