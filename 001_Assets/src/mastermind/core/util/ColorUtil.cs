namespace mastermind.core.util
{
	public static class ColorUtil
	{
		public const string StatIncreaseColor = "[229908]";
		public const string StatDecreaseColor = "[FF0000]";
		public const string StatUnchangedColor = "[FFFFFF]";

		/// <summary>
		/// The NGUI colour tag for a stat difference: green when it rises, red when it falls,
		/// white when unchanged. Callers close the tag with "[-]".
		/// </summary>
		public static string GetStatColor(double diff)
		{
			if (diff > 0)
			{
				return StatIncreaseColor;
			}

			if (diff < 0)
			{
				return StatDecreaseColor;
			}

			return StatUnchangedColor;
		}
	}
}
