namespace mastermind.hol.persistence
{
	/// <summary>
	/// The home of the player's stored preferences. UserSetting names it by alias only; the
	/// preferences themselves are the properties of UserSetting, kept by UserSettings.
	/// </summary>
	public static class Preferences
	{
	}
}
