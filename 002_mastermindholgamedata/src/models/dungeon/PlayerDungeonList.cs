using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
	/// <summary>
	/// The player's dungeon state as one server result object: runs entered, dungeons completed
	/// (static ids), cooldowns per dungeon group and any bought dungeon.
	/// </summary>
	public class PlayerDungeonList : RemoteModel
	{
		public List<PlayerDungeon> Dungeons { get; set; }

		public List<int> CompletedDungeons { get; set; }

		public List<DungeonCooldownInfo> CooldownInfo { get; set; }

		public PurchaseDungeonInfo PurchaseDungeonInfo { get; set; }

		public List<int> GetCompletedDungeonStaticIds()
		{
			return CompletedDungeons ?? new List<int>();
		}

		public PlayerDungeon ActiveDungeon()
		{
			return Dungeons == null ? null : Dungeons.FirstOrDefault(d => d.IsActive());
		}

		public bool HasActiveDungeon()
		{
			return ActiveDungeon() != null;
		}

		/// <summary>
		/// Whether the player has completed the dungeon at least once.
		/// </summary>
		public static bool IsComplete(IStaticDungeon dungeon)
		{
			var list = RemoteDataModel.Instance.PlayerDungeonList;
			return dungeon != null && list != null && list.GetCompletedDungeonStaticIds().Contains(dungeon.Id);
		}
	}
}
