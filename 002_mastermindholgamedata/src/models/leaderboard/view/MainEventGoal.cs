using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
	/// <summary>
	/// A goal of a main event and the player's progress on it.
	/// </summary>
	public class MainEventGoal : IMainEventGoal
	{
		public MainEventGoal(IStaticGoal staticGoal, PlayerGoal goal)
		{
			StaticGoal = staticGoal;
			Goal = goal;
		}

		public IStaticGoal StaticGoal { get; private set; }

		public PlayerGoal Goal { get; private set; }

		public string MenuId
		{
			get { return StaticGoal.MenuId; }
		}

		public bool IsPlayable()
		{
			return Goal == null || !Goal.IsComplete();
		}
	}
}
