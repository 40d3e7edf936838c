using System;

namespace mastermind.hol.gamedata.models.notifications
{
	/// <summary>
	/// A notification whose count is worked out from the game's state; it is recounted at
	/// most every couple of seconds, and listeners hear only real changes.
	/// </summary>
	public abstract class InAppNotification : IInAppNotification
	{
		private static readonly TimeSpan UpdateInterval = TimeSpan.FromSeconds(2);

		private DateTime _lastUpdate = DateTime.MinValue;

		public int Count { get; private set; }

		public event EventHandler<IanEventArgs> CountChanged;

		protected abstract int ComputeCount();

		public virtual bool NeedsUpdate()
		{
			return DateTime.UtcNow - _lastUpdate >= UpdateInterval;
		}

		public void UpdateCount()
		{
			_lastUpdate = DateTime.UtcNow;
			int count;
			try
			{
				count = Math.Max(0, ComputeCount());
			}
			catch (NullReferenceException)
			{
				// The state it counts is not loaded yet.
				count = 0;
			}
			if (count != Count)
			{
				Count = count;
				var handler = CountChanged;
				if (handler != null)
				{
					handler(this, new IanEventArgs(count));
				}
			}
		}
	}
}
