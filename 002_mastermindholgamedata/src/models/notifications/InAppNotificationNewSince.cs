using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.notifications
{
	/// <summary>
	/// Counts the things of a source that appeared after the player last looked. The time of a
	/// thing comes from timeOf (null for things it does not know); the last-seen time is kept
	/// under key in PersistentIanData.
	/// </summary>
	public class InAppNotificationNewSince : InAppNotification, IInAppNotificationRemote
	{
		private readonly string _key;
		private readonly Func<IEnumerable<object>> _source;
		private readonly Func<object, DateTime?> _timeOf;
		private DateTime? _lastSeenBefore;

		public InAppNotificationNewSince(string key, Func<IEnumerable<object>> source, Func<object, DateTime?> timeOf)
		{
			_key = key;
			_source = source;
			_timeOf = timeOf;
		}

		private DateTime LastSeen
		{
			get { return PersistentIanData.Instance.GetLastSeen(_key); }
		}

		protected override int ComputeCount()
		{
			var items = _source();
			return items == null ? 0 : items.Count(IsNew);
		}

		public bool IsNew(object model)
		{
			return IsNewSince(model, LastSeen);
		}

		/// <summary>
		/// Whether the thing was new when the player looked the last time before now, i.e. it
		/// was just seen in this session.
		/// </summary>
		public bool WasNew(object model)
		{
			return _lastSeenBefore.HasValue && IsNewSince(model, _lastSeenBefore.Value);
		}

		private bool IsNewSince(object model, DateTime since)
		{
			DateTime? time = model != null ? _timeOf(model) : null;
			return time.HasValue && time.Value > since;
		}

		public MmDateTime LastSeenTime()
		{
			DateTime lastSeen = LastSeen;
			return new MmDateTime(lastSeen == DateTime.MinValue ? DateTime.UnixEpoch : lastSeen);
		}

		public void MarkAsSeen()
		{
			if (!_lastSeenBefore.HasValue)
			{
				_lastSeenBefore = LastSeen;
			}
			PersistentIanData.Instance.SetLastSeen(_key, DateTime.UtcNow);
			UpdateCount();
		}
	}
}
