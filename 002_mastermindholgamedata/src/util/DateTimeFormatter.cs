using System;
using System.Globalization;
using mastermind.core.util;

namespace mastermind.hol.gamedata.util {
	/// <summary>
	/// Times and durations as the UI shows them.
	/// </summary>
	public static class DateTimeFormatter {
		/// <summary>
		/// A duration: "1d 02:03:04" or "02:03:04"; abbreviated, its two largest units ("1d 2h",
		/// "5m 3s", "7s"). Negative spans show as zero.
		/// </summary>
		public static string FormatTimeSpan(TimeSpan timeSpan, bool abbreviate = false) {
			if (timeSpan < TimeSpan.Zero) {
				timeSpan = TimeSpan.Zero;
			}

			if (!abbreviate) {
				string clock = string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
				return timeSpan.Days > 0 ? string.Format(CultureInfo.InvariantCulture, "{0}d {1}", timeSpan.Days, clock) : clock;
			}

			if (timeSpan.Days > 0) {
				return timeSpan.Hours > 0 ? string.Format("{0}d {1}h", timeSpan.Days, timeSpan.Hours) : string.Format("{0}d", timeSpan.Days);
			}

			if (timeSpan.Hours > 0) {
				return timeSpan.Minutes > 0 ? string.Format("{0}h {1}m", timeSpan.Hours, timeSpan.Minutes) : string.Format("{0}h", timeSpan.Hours);
			}

			if (timeSpan.Minutes > 0) {
				return timeSpan.Seconds > 0 ? string.Format("{0}m {1}s", timeSpan.Minutes, timeSpan.Seconds) : string.Format("{0}m", timeSpan.Minutes);
			}

			return string.Format("{0}s", timeSpan.Seconds);
		}

		/// <summary>
		/// How long ago a time was, by its largest unit: "just now", "5m ago", "3h ago", "2d ago".
		/// A time in the future reads as "just now".
		/// </summary>
		public static string TimeAgo(MmDateTime time) {
			TimeSpan ago = MmDateTime.Now.DateTime - time.DateTime;
			if (ago.TotalMinutes < 1) {
				return "just now";
			}

			if (ago.TotalHours < 1) {
				return string.Format("{0}m ago", (int)ago.TotalMinutes);
			}

			if (ago.TotalDays < 1) {
				return string.Format("{0}h ago", (int)ago.TotalHours);
			}

			return string.Format("{0}d ago", (int)ago.TotalDays);
		}

		/// <summary>
		/// A calendar date in local time, e.g. "2017-03-21".
		/// </summary>
		public static string DisplayDate(MmDateTime time) {
			return time.DateTime.ToLocalTime().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}
	}
}
