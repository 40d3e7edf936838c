/*
 * Finds the harvester dungeon for the attempts widget and derives its cooldown from the player's
 * PvP battle data, returning a null cooldown when there is no dungeon.
 */
using System.Linq;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.pvp;

namespace mastermind.hol.widgets {
	public class HarvesterAttemptsWidget : Assets.scripts.mastermind.hol.widgets.DungeonAttemptsWidget {

		private IStaticDungeon _dungeon;
		public override IStaticDungeon Dungeon {
			get {
				// The first active harvester dungeon is cached on its first successful lookup.
				// While none exists, the search repeats on every access and null is returned.
				if (_dungeon == null) {
					var dungeons = StaticDataModel.Instance.GetAllActive<IStaticDungeon>(dungeon => dungeon.Type == (int) DungeonType.Harvester);
					if (dungeons.Count > 0) {
						_dungeon = dungeons.First();
					}
				}

				return _dungeon;
			}
		}

		public override DungeonCooldownInfo DungeonCooldownInfo {
			get { return Dungeon != null ? PlayerPvpBattle.GetCooldownInfo(Dungeon) : null; }
		}
	}
}
