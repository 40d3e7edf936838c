/*
 * Personal boss list display data: the shared boss list fields plus its battles, with Update
 * taking a PlayerRaidBossDungeon.
 */
using mastermind.hol.gamedata.models.dungeon;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.models
{
	public interface IPersonalbossListDisplayModel : IBossListDisplayModel
	{
		List<IPersonalbossBattleDisplayModel>Battles { get; }
		void Update(global::mastermind.hol.gamedata.models.raidboss.PlayerRaidBossDungeon playerRaidBossDungeon);
	}
}
