/*
 * Personal-boss battle display model that reuses the raid-boss battle model unchanged, built from
 * the battle categories of one battle.
 */
namespace Assets.scripts.mastermind.hol.worldmap_personalboss.models
{
	using global::mastermind.hol.gamedata.models;
	using global::mastermind.hol.gamedata.models.dungeon;
	using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
	using System.Collections.Generic;


	public class PersonalbossBattleDisplayModel : RaidBossBattleDisplayModel, IPersonalbossBattleDisplayModel
	{
		public PersonalbossBattleDisplayModel(List<IStaticBattleCategory> battleCategories) : base(battleCategories) { }
	}
}
