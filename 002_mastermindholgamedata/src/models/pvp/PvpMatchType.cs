namespace mastermind.hol.gamedata.models.pvp
{
	/// <summary>
	/// What kind of player-versus-player match a battle or report belongs to.
	/// </summary>
	public enum PvpMatchType
	{
		Duel = 0,
		Harvester = 1,
		PlayerHarvesterPvp = 2,
		KohCastle = 3,
		KohCastleAttacker = 4,
		CastleKohAttack = 5,
		CastleKohAttackDefense = 6,
	}
}
