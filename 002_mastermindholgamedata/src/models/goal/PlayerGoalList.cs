using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.goal
{
	/// <summary>
	/// All goals the player currently has, as one server result object.
	/// </summary>
	public class PlayerGoalList : RemoteModel
	{
		public List<PlayerGoal> Goals { get; set; }

		private IEnumerable<PlayerGoal> AllGoals
		{
			get { return (Goals ?? new List<PlayerGoal>()).Where(g => g.StaticGoal != null); }
		}

		/// <summary>
		/// Goals shown as home screen tiles: those with a home display order.
		/// </summary>
		public List<PlayerGoal> GetDailyRewardGoals()
		{
			return AllGoals.Where(g => g.StaticGoal.HomeDisplayOrder > 0).ToList();
		}

		/// <summary>
		/// Goals listed in the daily quests popup.
		/// </summary>
		public List<PlayerGoal> GetDailyQuestGoals()
		{
			return AllGoals.Where(g => g.StaticGoal.ClientDisplayType == ClientDisplayType.DailyQuest).ToList();
		}

		/// <summary>
		/// True when both lists hold the same goals in the same order with the same progress and
		/// claim state, so a view built from the old list is still correct.
		/// </summary>
		public static bool IsListUptoDate(List<PlayerGoal> newGoals, List<PlayerGoal> oldGoals)
		{
			if (newGoals == null || oldGoals == null)
			{
				return newGoals == oldGoals;
			}
			if (newGoals.Count != oldGoals.Count)
			{
				return false;
			}
			for (int i = 0; i < newGoals.Count; i++)
			{
				if (newGoals[i].StaticGoalId != oldGoals[i].StaticGoalId
					|| newGoals[i].TargetQuantity != oldGoals[i].TargetQuantity
					|| newGoals[i].RewardClaimed != oldGoals[i].RewardClaimed)
				{
					return false;
				}
			}
			return true;
		}
	}
}
