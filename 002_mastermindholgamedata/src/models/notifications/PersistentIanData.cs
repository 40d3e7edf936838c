using System;
using System.Collections.Generic;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.notifications
{
	public class IanData
	{
		/// <summary>
		/// Per notification key, when the player last looked (UTC).
		/// </summary>
		public Dictionary<string, DateTime> LastSeen { get; set; }

		/// <summary>
		/// Per notification key, the ids marked as new and not seen yet.
		/// </summary>
		public Dictionary<string, List<int>> NewIds { get; set; }

		public IanData()
		{
			LastSeen = new Dictionary<string, DateTime>();
			NewIds = new Dictionary<string, List<int>>();
		}
	}

	/// <summary>
	/// Keeps what the player has seen for the in-app notifications in ian_data.json. Changes are
	/// written out by Flush, which the notification loop calls when NeedsFlush says so.
	/// </summary>
	public class PersistentIanData : PersistentSettings<IanData>
	{
		public static PersistentIanData Instance = new PersistentIanData();

		private bool _dirty;

		public override string PersistentSettingsFilename()
		{
			return "ian_data.json";
		}

		public bool NeedsFlush()
		{
			return _dirty;
		}

		public new void Flush()
		{
			base.Flush();
			_dirty = false;
		}

		/// <summary>
		/// When the player last looked; DateTime.MinValue if never, so everything counts as new.
		/// </summary>
		public DateTime GetLastSeen(string key)
		{
			DateTime time;
			return Settings.LastSeen != null && Settings.LastSeen.TryGetValue(key, out time) ? time : DateTime.MinValue;
		}

		public void SetLastSeen(string key, DateTime time)
		{
			if (Settings.LastSeen == null)
			{
				Settings.LastSeen = new Dictionary<string, DateTime>();
			}
			Settings.LastSeen[key] = time;
			_dirty = true;
		}

		public List<int> GetNewIds(string key)
		{
			if (Settings.NewIds == null)
			{
				Settings.NewIds = new Dictionary<string, List<int>>();
			}
			List<int> ids;
			if (!Settings.NewIds.TryGetValue(key, out ids))
			{
				ids = new List<int>();
				Settings.NewIds[key] = ids;
			}
			return ids;
		}

		public void MarkChanged()
		{
			_dirty = true;
		}
	}
}
