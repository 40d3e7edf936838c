using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.raidboss
{
	/// <summary>
	/// The player's personal boss dungeon: its battles, when it was entered (unix seconds) and
	/// the cooldowns of the personal boss dungeon groups.
	/// </summary>
	public class PlayerRaidBossDungeon : RemoteModel
	{
		public int UniqueId { get; set; }

		public int StaticId { get; set; }

		public int RaidBossDifficultyId { get; set; }

		public int TimeEntered { get; set; }

		public List<PlayerRaidBossBattle> Battles { get; set; }

		public List<DungeonCooldownInfo> CooldownInfo { get; set; }

		[JsonIgnore]
		public IStaticDungeon StaticDungeon
		{
			get { return StaticDataModel.Instance.Get<IStaticDungeon>(StaticId); }
		}
	}
}
