using UnityEngine;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// Turns the player's taps in battle into orders.
	/// </summary>
	public interface IBattleGameController
	{
		GameObject Ground { get; set; }
		bool InputEnabled { get; set; }
		IBattleSkill SelectedBattleSkill { get; set; }
	}
}
