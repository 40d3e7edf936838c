namespace mastermind.hol.gamedata.models.notifications
{
	/// <summary>
	/// A notification the player clears by looking at what it counts.
	/// </summary>
	public interface IInAppNotificationSeeable
	{
		void MarkAsSeen();
	}
}
