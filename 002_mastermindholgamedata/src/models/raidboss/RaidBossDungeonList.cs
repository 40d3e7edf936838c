using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.raidboss
{
	/// <summary>
	/// The guild's raid boss dungeons, as one server result object.
	/// </summary>
	public class RaidBossDungeonList : RemoteModel
	{
		public List<RaidBossDungeon> RaidBossDungeons { get; set; }

		/// <summary>
		/// The raid the player started and can still resume, or null.
		/// </summary>
		public RaidBossDungeon AciveDungeon()
		{
			var player = RemoteDataModel.Instance.Player;
			if (RaidBossDungeons == null || player == null)
			{
				return null;
			}
			return RaidBossDungeons.FirstOrDefault(d => d.IsActiveFor(player.Id));
		}

		public bool HasActiveDungeon()
		{
			return AciveDungeon() != null;
		}
	}
}
