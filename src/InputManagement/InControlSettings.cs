namespace InputManagement
{
	using System;

	/// <summary>
	/// The InControl library's part of the input settings asset (InputManagerSettings).
	/// </summary>
	[Serializable]
	public class InControlSettings
	{
	}
}
