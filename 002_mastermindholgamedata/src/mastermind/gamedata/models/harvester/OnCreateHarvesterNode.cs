namespace mastermind.gamedata.models.harvester
{
	/// <summary>
	/// Called for each of the player's own mines once its map node has been created.
	/// </summary>
	public delegate void OnCreateHarvesterNode(PlayerHarvester playerHarvester);
}
