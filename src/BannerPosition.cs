/// <summary>
/// Six banner placements: left, center or right, at the bottom or the top.
/// </summary>
public enum BannerPosition
{
	bottom_left,
	bottom_center,
	bottom_right,
	up_left,
	up_center,
	up_right
}
