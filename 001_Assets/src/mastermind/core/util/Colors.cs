namespace mastermind.core.util
{
	/// <summary>
	/// Names of the shared label styles for gains and losses.
	/// </summary>
	public static class Colors
	{
		public const string LABEL_GREEN = "popup_content_label_green";
		public const string LABEL_RED = "popup_content_label_red";
	}
}
