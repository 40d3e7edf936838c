using System;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.dungeon
{
	/// <summary>
	/// Cooldown and attempt counts of one dungeon group. Attempts and resets count within the
	/// current recurrence (e.g. a day) and drop to zero once it has ended.
	/// </summary>
	public class DungeonCooldownInfo : RemoteModel
	{
		public int GroupId { get; set; }

		/// <summary>
		/// Unix seconds at which the cooldown ends.
		/// </summary>
		public int CooldownEndTime { get; set; }

		/// <summary>
		/// Unix seconds at which the recurrence the counts belong to ends.
		/// </summary>
		public int RecurrenceEndTime { get; set; }

		public int NumAttempted { get; set; }

		public int NumResets { get; set; }

		public bool InCooldown()
		{
			return CooldownEndTime > MmDateTime.Now.UnixTime;
		}

		/// <summary>
		/// The cooldown time left, formatted for display.
		/// </summary>
		public string GetTimeRemaining()
		{
			return DateTimeFormatter.FormatTimeSpan(TimeSpan.FromSeconds(Math.Max(0, CooldownEndTime - MmDateTime.Now.UnixTime)));
		}

		private bool IsCurrentRecurrence()
		{
			return RecurrenceEndTime == 0 || RecurrenceEndTime > MmDateTime.Now.UnixTime;
		}

		public int GetCurrentRecurrenceNumAttempted()
		{
			return IsCurrentRecurrence() ? NumAttempted : 0;
		}

		public int GetCurrentRecurrenceNumResets()
		{
			return IsCurrentRecurrence() ? NumResets : 0;
		}
	}
}
