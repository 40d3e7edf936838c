using System.Globalization;

namespace mastermind.core.util
{
	/// <summary>
	/// Numbers as the UI shows them: digits grouped in thousands ("1,234,567"); fractions keep at
	/// most two decimals ("1,234.5"). Callable as NumberFormatter.Format(n) or n.Format().
	/// </summary>
	public static class NumberFormatter
	{
		private const string WholeFormat = "#,0";
		private const string FractionFormat = "#,0.##";

		public static string Format(this int value)
		{
			return value.ToString(WholeFormat, CultureInfo.InvariantCulture);
		}

		public static string Format(this long value)
		{
			return value.ToString(WholeFormat, CultureInfo.InvariantCulture);
		}

		public static string Format(this float value)
		{
			return Format((double)value);
		}

		public static string Format(this double value)
		{
			return value.ToString(FractionFormat, CultureInfo.InvariantCulture);
		}
	}
}
