using System.Text;

namespace mastermind.core.util
{
	/// <summary>
	/// Conversions between C# member names and the lower-case keys the server, scenes and
	/// animation data use: "CastLoop" &lt;-&gt; "cast_loop", "PvpBattle" -&gt; "pvp-battle".
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// "CastLoop" gives "cast_loop", "PVP_BATTLE" gives "pvp_battle", "Pvp_Harvester" gives
		/// "pvp_harvester". A word break is a capital after a small letter or digit, or the last
		/// capital of a run that a small letter follows ("HTTPServer" gives "http_server").
		/// </summary>
		public static string TitleCaseToKey(this string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}

			var builder = new StringBuilder(value.Length + 4);
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				if (char.IsUpper(c) && i > 0 && value[i - 1] != '_')
				{
					char previous = value[i - 1];
					bool nextIsLower = i + 1 < value.Length && char.IsLower(value[i + 1]);
					if (char.IsLower(previous) || char.IsDigit(previous) || (char.IsUpper(previous) && nextIsLower))
					{
						builder.Append('_');
					}
				}

				builder.Append(char.ToLowerInvariant(c));
			}

			return builder.ToString();
		}

		/// <summary>
		/// The inverse of TitleCaseToKey: "cast_loop" gives "CastLoop", "main" gives "Main".
		/// </summary>
		public static string KeyToTitleCase(this string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}

			var builder = new StringBuilder(value.Length);
			bool upperNext = true;
			foreach (char c in value)
			{
				if (c == '_' || c == '-' || c == ' ')
				{
					upperNext = true;
					continue;
				}

				builder.Append(upperNext ? char.ToUpperInvariant(c) : c);
				upperNext = false;
			}

			return builder.ToString();
		}

		/// <summary>
		/// The path form of a member name: "PvpBattle" gives "pvp-battle".
		/// </summary>
		public static string TitleCaseToUrl(this string value)
		{
			string key = value.TitleCaseToKey();
			return key == null ? null : key.Replace('_', '-');
		}

		/// <summary>
		/// Cuts the text to at most maxLength characters; shorter text comes back unchanged.
		/// </summary>
		public static string Truncate(this string value, int maxLength)
		{
			if (value == null || value.Length <= maxLength)
			{
				return value;
			}

			return value.Substring(0, maxLength);
		}
	}
}
