namespace mastermind.gamedata.models.harvester
{
	/// <summary>
	/// Where a harvester (mine) is in its cycle. The upper-case names are the same states under
	/// the server's spelling.
	/// </summary>
	public enum HarvesterState
	{
		NotStarted = 0,
		Active = 1,
		Complete = 2,
		UnclaimedForPvP = 3,
		Stolen = 4,

		AVAILABLE = NotStarted,
		ACTIVE = Active,
		STOLEN = Stolen,
	}
}
