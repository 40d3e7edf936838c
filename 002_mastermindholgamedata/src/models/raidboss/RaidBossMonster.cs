using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.gamedata.models.raidboss
{
	/// <summary>
	/// A monster of a boss battle, with the damage all attempts dealt to it so far.
	/// </summary>
	public class RaidBossMonster : PlayerBattleMonster
	{
		public long Damage { get; set; }
	}
}
