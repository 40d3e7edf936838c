namespace mastermind.hol.gamedata.models.raidboss
{
	/// <summary>
	/// A battle of the player's personal boss dungeon.
	/// </summary>
	public class PlayerRaidBossBattle : BossBattleBase
	{
	}
}
