namespace mastermind.hol.gamedata.models.leaderboard.view
{
	/// <summary>
	/// Where a main event (a leaderboard with its goals) stands. ACTIVE is the same state as
	/// Active.
	/// </summary>
	public enum MainEventState
	{
		Locked = 0,
		Active = 1,
		Ended = 2,

		ACTIVE = Active,
	}
}
