/// <summary>
/// Screen aspect choices: any aspect, 16:9 or 4:3.
/// </summary>
public enum AdIconScreenVariant
{
    Aspect_Any,
    Aspect_16x9,
    Aspect_4x3
}
