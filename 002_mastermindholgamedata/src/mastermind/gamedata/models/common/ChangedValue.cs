using System;

namespace mastermind.gamedata.models.common
{
	/// <summary>
	/// A player value that a request changed, before and after ({"old_value": 3, "new_value": 4}).
	/// Values come as numbers or numeric text.
	/// </summary>
	public class ChangedValue
	{
		public object OldValue { get; set; }
		public object NewValue { get; set; }

		public bool HasValues()
		{
			return OldValue != null && NewValue != null;
		}

		public long GetOldValueAsLong()
		{
			return ToLong(OldValue);
		}

		public long GetNewValueAsLong()
		{
			return ToLong(NewValue);
		}

		/// <summary>
		/// New minus old, e.g. trophies won (positive) or lost (negative).
		/// </summary>
		public long GetDiffAsLong()
		{
			return GetNewValueAsLong() - GetOldValueAsLong();
		}

		private static long ToLong(object value)
		{
			return value == null ? 0 : Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
