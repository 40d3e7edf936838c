using mastermind.core.util;

namespace mastermind.hol.gamedata.models.notifications
{
	/// <summary>
	/// A notification counting things that arrived after the player last looked: each thing is
	/// new if it is newer than the last-seen time.
	/// </summary>
	public interface IInAppNotificationRemote : IInAppNotification, IInAppNotificationSeeable
	{
		bool IsNew(object model);

		MmDateTime LastSeenTime();
	}
}
