/*
 * Gathers the static data a dungeon needs by following ids: the dungeon, its battle categories,
 * the battles in their groups, those battles' monster categories, and finally the monsters those
 * categories point to.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using strange.extensions.context.api;
using strange.extensions.mediation.api;
using UnityEngine;
using mastermind.core.util;
using System.Linq;

public static class DungeonBuilder
{
	public class DungeonCollection
	{
		public IStaticDungeon StaticDungeon;
		public List<IStaticMonster> StaticMonsters = new List<IStaticMonster>();
	}

	public static DungeonCollection GetDungeonCollection(int dungeonStaticId)
	{
		var collection = new DungeonCollection();

		//get dungeon
		collection.StaticDungeon = StaticDataModel.Instance.Get<IStaticDungeon>(dungeonStaticId);

		if(collection.StaticDungeon == null)
		{
			Logger.Error("DungeonBuilder could not find static dungeon for id : {0}", dungeonStaticId);
			// Callers get null, not an empty collection, for an unknown id.
			return null;
		}

		//get the battle categories for the dungeon
		List<IStaticBattleCategory> battleCategories = StaticDataModel.Instance.GetWhere<IStaticBattleCategory>(x => x.DungeonId == dungeonStaticId);

		// A set, so battles reached through several categories are kept once; the same holds for
		// monster categories below.
		HashSet<IStaticBattle> battles = new HashSet<IStaticBattle>();

		foreach(IStaticBattleCategory battleCategory in battleCategories)
		{
			List<IStaticBattle> expandedBattles = StaticDataModel.Instance.GetWhere<IStaticBattle>(x => x.GroupId == battleCategory.BattleGroupId);

			battles.UnionWith(expandedBattles);
		}

		HashSet<IStaticMonsterCategory> monsterCats = new HashSet<IStaticMonsterCategory>();

		// get the monster categories for the battles
		foreach(IStaticBattle battle in battles)
		{
			List<IStaticMonsterCategory> expandedMonsterCats = StaticDataModel.Instance.GetWhere<IStaticMonsterCategory>(x => x.GroupId == battle.MonsterCategoryGroupId);
			monsterCats.UnionWith(expandedMonsterCats);
		}

		// Each monster category contributes its MonsterId to the single batched lookup below.
		List<int> uniqueMonsterCatIds = monsterCats.Select(y => y.MonsterId).ToList();

		//get monsters
		collection.StaticMonsters = StaticDataModel.Instance.GetWhereIdIn<IStaticMonster>(uniqueMonsterCatIds);

		return collection;
	}

}
