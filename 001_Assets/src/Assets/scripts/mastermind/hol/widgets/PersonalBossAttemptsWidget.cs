/*
 * Points the generic dungeon-attempts widget at the personal boss, taking both the dungeon and its
 * cooldown from the PersonalbossManager singleton's current model.
 */
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.pvp;
using Assets.scripts.mastermind.hol.worldmap_personalboss.models;

namespace Assets.scripts.mastermind.hol.widgets
{
	public class PersonalBossAttemptsWidget : DungeonAttemptsWidget
	{
		public override IStaticDungeon Dungeon
		{
			// Returns null while the manager has no model loaded.
			get { return PersonalbossManager.Instance.Model != null ? PersonalbossManager.Instance.Model.StaticDungeon : null; }
		}

		public override DungeonCooldownInfo DungeonCooldownInfo
		{
			get { return PersonalbossManager.Instance.Model != null ? PersonalbossManager.Instance.Model.CooldownInfo : null; }
		}
	}
}
