/// <summary>
/// Horizontal or vertical direction, kept as a type separate from Alignment.
/// </summary>
public enum AlignmentPMGUI
{
    Horizontal,
    Vertical
}
