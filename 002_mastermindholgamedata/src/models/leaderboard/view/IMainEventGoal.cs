using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
	/// <summary>
	/// A goal of a main event, with the player's progress on it once the server sent one.
	/// </summary>
	public interface IMainEventGoal : IHolModel
	{
		IStaticGoal StaticGoal { get; }

		/// <summary>
		/// The player's progress, or null when there is none yet.
		/// </summary>
		PlayerGoal Goal { get; }

		/// <summary>
		/// Whether playing can still make progress on the goal.
		/// </summary>
		bool IsPlayable();
	}
}
