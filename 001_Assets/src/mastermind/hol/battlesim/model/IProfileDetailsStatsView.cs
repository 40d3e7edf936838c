using mastermind.hol.gamedata.models;
using UnityEngine;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// A section of a hero's detailed stats that lists descriptions of the affixes one kind of
	/// provider (gear, enchants) gives the hero.
	/// </summary>
	public interface IProfileDetailsStatsView
	{
		void Reset();
		void Update();
		void Draw(IRemoteDataModel remoteDataModel, int playerHeroStaticId, IBattleCharacter battleCharacter, UITable table, GameObject spacerPrefab);
	}
}
