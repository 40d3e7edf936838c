using System;

namespace mastermind.hol.gamedata.models.notifications
{
	/// <summary>
	/// A badge count shown in the UI (new items, reports, claimable rewards ...). Counts are
	/// recomputed by UpdateCount when NeedsUpdate says so; CountChanged fires when the count
	/// moves.
	/// </summary>
	public interface IInAppNotification
	{
		int Count { get; }

		event EventHandler<IanEventArgs> CountChanged;

		bool NeedsUpdate();

		void UpdateCount();
	}
}
