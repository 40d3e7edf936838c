/*
 * Subclasses BattleRunner without adding or overriding any member, so it behaves exactly as
 * BattleRunner.
 */
using mastermind.hol.battlesim;

namespace mastermind.hol.main
{
	public class NullBattleRunner : BattleRunner
	{
	}
}
