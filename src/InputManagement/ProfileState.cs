namespace InputManagement
{
	/// <summary>
	/// Whom the controller serves: the menus or the game being played.
	/// </summary>
	public enum ProfileState
	{
		Menu,
		Gameplay
	}
}
