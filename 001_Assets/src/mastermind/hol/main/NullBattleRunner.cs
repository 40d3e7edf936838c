using mastermind.hol.battlesim;
using mastermind.hol.model;

namespace mastermind.hol.main
{
	/// <summary>
	/// Adds nothing to BattleRunner.
	/// </summary>
	public class NullBattleRunner : BattleRunner
	{
	}
}
