using System;

namespace mastermind.hol.gamedata.models.notifications
{
	/// <summary>
	/// A badge showing how many things wait for the player (claimable rewards, quests ...).
	/// </summary>
	public class InAppNotificationCount : InAppNotification
	{
		private readonly Func<int> _count;

		public InAppNotificationCount(Func<int> count)
		{
			_count = count;
		}

		protected override int ComputeCount()
		{
			return _count();
		}
	}
}
