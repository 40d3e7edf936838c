namespace Assets.scripts.mastermind.UI
{
	/// <summary>
	/// Names of the shared label styles.
	/// </summary>
	public static class MMLabelStyle
	{
		public const string KeyLabel = "key_label";
		public const string DescriptionLabel = "description_label";
	}
}
