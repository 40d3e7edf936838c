namespace mastermind.hol.gamedata.models.raidboss
{
	/// <summary>
	/// A battle of the guild's raid boss dungeon.
	/// </summary>
	public class RaidBossBattle : BossBattleBase
	{
	}
}
