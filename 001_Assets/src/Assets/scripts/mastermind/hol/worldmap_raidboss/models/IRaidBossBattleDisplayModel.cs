using mastermind.hol.gamedata.models.raidboss;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
	public interface IRaidBossBattleDisplayModel : IBossBattleDisplayModel
	{
		bool IsComplete { get; }
		void Update(BossBattleBase remoteBattle);
	}
}
