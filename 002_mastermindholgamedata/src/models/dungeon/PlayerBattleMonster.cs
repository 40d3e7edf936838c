using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.loot;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.dungeon
{
	/// <summary>
	/// One monster the server placed in a battle of the player's dungeon, with the loot it will
	/// drop when killed.
	/// </summary>
	public class PlayerBattleMonster : RemoteModel
	{
		public int UniqueId { get; set; }

		public int StaticId { get; set; }

		public int StaticBattleId { get; set; }

		public int Level { get; set; }

		public List<PlayerLoot> Loot { get; set; }

		[JsonIgnore]
		public IStaticMonster StaticMonster
		{
			get { return StaticDataModel.Instance.Get<IStaticMonster>(StaticId); }
		}

		/// <summary>
		/// The battle category of the static battle this monster was placed by, if any.
		/// </summary>
		[JsonIgnore]
		public IStaticBattleCategory StaticBattleCategory
		{
			get
			{
				var staticBattle = StaticBattleId > 0 ? StaticDataModel.Instance.Get<IStaticBattle>(StaticBattleId) : null;
				return staticBattle != null ? staticBattle.BattleCategory : null;
			}
		}
	}
}
