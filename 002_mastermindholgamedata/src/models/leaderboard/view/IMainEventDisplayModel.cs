/*
 * A contract for what the events screens read about a main event: its static leaderboard and id,
 * remote info and state, display strings, end time, goals, rewards and rankings. Three separate
 * change events let a view refresh only the goals, the final status or the leaderboard page.
 * InAppNotificationManager reads State, the static leaderboard's start date and NumClaimable from
 * these models to drive the events badges.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Assets.Plugins.mastermind.gamedata.models.leaderboard.view;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
	/// <summary>
	/// What the events screens show about one main event: a static leaderboard, the player's
	/// standing on it, its goals and its rank rewards.
	/// </summary>
	public interface IMainEventDisplayModel : IHolModel
	{
		IStaticLeaderboard StaticLeaderboard { get; }
		int StaticLeaderboardId { get; }
		LeaderboardInfo RemoteInfo { get; }
		MainEventState State { get; }

		string DisplayName { get; }
		string Description { get; }
		string Icon { get; }
		string DisplayMetricName { get; }
		string FeaturedRewardTitle { get; }
		string FeaturedRewardDescription { get; }
		string DisplayLimitedTimeText { get; }
		string DisplayProgress { get; }
		string DisplayRank { get; }
		string DisplayScore { get; }
		int Rank { get; }
		MmDateTime EndDateTime { get; }

		List<IMainEventGoal> Goals { get; }
		List<IMainEventReward> AllRewards { get; }
		List<MainEventLeaderboardRank> Rankings { get; }

		event PropertyChangedEventHandler GoalsChanged;
		event PropertyChangedEventHandler FinalStatusChanged;
		event PropertyChangedEventHandler LeaderboardPageChanged;

		bool IsActive();
		bool WasNew();
		bool HasLbRewardsAvailable();
		int NumClaimable();
		int NumClaimableGoals();
		int NumClaimableLbRewards();
		void MarkLbAsClaimedLocally();
	}
}
