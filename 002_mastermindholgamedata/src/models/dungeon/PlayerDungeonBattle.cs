using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
	/// <summary>
	/// One battle (wave) of a dungeon run the player entered.
	/// </summary>
	public class PlayerDungeonBattle : RemoteModel
	{
		public int UniqueId { get; set; }

		public List<PlayerBattleMonster> Monsters { get; set; }
	}
}
