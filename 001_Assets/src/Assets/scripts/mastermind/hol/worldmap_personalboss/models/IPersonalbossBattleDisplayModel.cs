/*
 * A personal boss battle's display data, refreshed from a BossBattleBase through Update.
 */
using mastermind.hol.gamedata.models.raidboss;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.models
{
	public interface IPersonalbossBattleDisplayModel : IBossBattleDisplayModel
	{
		void Update(BossBattleBase remoteBattle);
	}
}
