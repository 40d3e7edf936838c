using System.Collections.Generic;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// The state of the battle being fought: both sides, the leader, the outcome and the totals
	/// views and game modes read.
	/// </summary>
	public interface IBattleModel
	{
		int ArenaWidth { get; set; }
		int ArenaHeight { get; set; }
		List<IBattleCharacter> PlayerCharacters { get; }
		List<IBattleCharacter> NonPlayerCharacters { get; }
		IBattleCharacter SelectedPlayerCharacter { get; }
		IEnumerable<IBattleCharacter> Enemies(IBattleCharacter character);
		IEnumerable<IBattleCharacter> Allies(IBattleCharacter character);
		IBattleCharacter CharacterById(int battleCharacterId);
		bool IsVictory { get; }
		bool IsDefeat { get; }
		bool IsAutobattling { get; }
		long MonsterDamage { get; }
		long DamageCap { get; }
		float TimeLimit { get; }
		void Reset();
	}
}
