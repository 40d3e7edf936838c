using mastermind.hol.gamedata.models.raidboss;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.models
{
	public interface IPersonalbossBattleDisplayModel : IBossBattleDisplayModel
	{
		bool IsComplete { get; }
		void Update(BossBattleBase remoteBattle);
	}
}
