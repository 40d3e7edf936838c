using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Assets.Plugins.mastermind.gamedata.models.leaderboard.view;
using mastermind.core.util;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.notifications;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
	/// <summary>
	/// One main event: a static leaderboard, the player's standing on it (RemoteInfo), the page
	/// of rankings last fetched, the quest goals running in its time window and the rank rewards
	/// of its tiers.
	/// </summary>
	public class MainEventDisplayModel : IMainEventDisplayModel
	{
		public MainEventDisplayModel(IStaticLeaderboard staticLeaderboard)
		{
			StaticLeaderboard = staticLeaderboard;
			Rankings = new List<MainEventLeaderboardRank>();
			Goals = new List<IMainEventGoal>();
			AllRewards = StaticDataModel.Instance.GetWhere<IStaticLeaderboardTier>(x => x.LeaderboardId == staticLeaderboard.Id, null)
				.OrderBy(x => x.MinRank)
				.Select(x => (IMainEventReward)new MainEventReward(x))
				.ToList();
			UpdateGoals();
		}

		public IStaticLeaderboard StaticLeaderboard { get; private set; }

		public int StaticLeaderboardId { get { return StaticLeaderboard.Id; } }

		public string MenuId { get { return StaticLeaderboard.MenuId; } }

		public LeaderboardInfo RemoteInfo { get; private set; }

		public List<IMainEventGoal> Goals { get; private set; }

		public List<IMainEventReward> AllRewards { get; private set; }

		public List<MainEventLeaderboardRank> Rankings { get; private set; }

		/// <summary>
		/// The leaderboard page the rankings were built from.
		/// </summary>
		internal LeaderboardPage Page { get; private set; }

		public event PropertyChangedEventHandler GoalsChanged;
		public event PropertyChangedEventHandler FinalStatusChanged;
		public event PropertyChangedEventHandler LeaderboardPageChanged;

		public MainEventState State
		{
			get
			{
				if (StaticLeaderboard.IsActive(null))
				{
					return MainEventState.Active;
				}
				// A league that never ran is locked; one that ran and stopped has ended.
				return StaticLeaderboard.GetStartDate(null).UnixTime == 0 ? MainEventState.Locked : MainEventState.Ended;
			}
		}

		public string DisplayName { get { return StaticLeaderboard.DisplayName; } }
		public string Description { get { return StaticLeaderboard.Description; } }
		public string Icon { get { return StaticLeaderboard.Icon; } }
		public string DisplayMetricName { get { return StaticLeaderboard.MetricName; } }
		public string FeaturedRewardTitle { get { return StaticLeaderboard.FeaturedRewardTitle; } }
		public string FeaturedRewardDescription { get { return StaticLeaderboard.FeaturedRewardDescription; } }

		/// <summary>
		/// Time left while running, time until the start while locked, nothing once ended.
		/// </summary>
		public string DisplayLimitedTimeText
		{
			get
			{
				switch (State)
				{
					case MainEventState.Active: return StaticLeaderboard.GetTimeRemaining(null);
					case MainEventState.Locked: return StaticLeaderboard.GetTimeTillStart(null);
					default: return string.Empty;
				}
			}
		}

		public MmDateTime EndDateTime
		{
			get { return new MmDateTime(MmDateTime.Now.DateTime + StaticLeaderboard.GetTimeSpanRemaining(null)); }
		}

		/// <summary>
		/// Goals completed out of all goals, e.g. "2/5".
		/// </summary>
		public string DisplayProgress
		{
			get { return string.Format("{0}/{1}", Goals.Count(g => g.Goal != null && g.Goal.IsComplete()), Goals.Count); }
		}

		public int Rank { get { return RemoteInfo != null ? RemoteInfo.Rank : 0; } }

		public string DisplayRank { get { return Rank > 0 ? NumberFormatter.Format(Rank) : "-"; } }

		public string DisplayScore { get { return NumberFormatter.Format(RemoteInfo != null ? RemoteInfo.Score : 0L); } }

		public bool IsActive()
		{
			return State == MainEventState.Active;
		}

		/// <summary>
		/// Whether the event was new before the player looked at the events in this session.
		/// </summary>
		public bool WasNew()
		{
			var notification = InAppNotificationManager.EventsNew as InAppNotificationNewSince;
			return notification != null && notification.WasNew(this);
		}

		/// <summary>
		/// The final reward can be claimed once the event ended, if the player's rank falls in a
		/// tier and it was not claimed yet.
		/// </summary>
		public bool HasLbRewardsAvailable()
		{
			return State == MainEventState.Ended && RemoteInfo != null && !RemoteInfo.RewardsClaimed && Rank > 0
				&& AllRewards.Any(r => r.MinRank <= Rank && r.MaxRank >= Rank);
		}

		public int NumClaimableGoals()
		{
			return Goals.Count(g => g.Goal != null && g.Goal.IsClaimable());
		}

		public int NumClaimableLbRewards()
		{
			return HasLbRewardsAvailable() ? 1 : 0;
		}

		public int NumClaimable()
		{
			return NumClaimableGoals() + NumClaimableLbRewards();
		}

		public void MarkLbAsClaimedLocally()
		{
			if (RemoteInfo != null)
			{
				RemoteInfo.RewardsClaimed = true;
			}
			Raise(FinalStatusChanged, "FinalStatus");
		}

		internal void UpdateRemoteInfo(LeaderboardInfo info)
		{
			bool changed = RemoteInfo == null || info == null || RemoteInfo.Rank != info.Rank || RemoteInfo.RewardsClaimed != info.RewardsClaimed;
			RemoteInfo = info;
			if (changed)
			{
				Raise(FinalStatusChanged, "FinalStatus");
			}
		}

		/// <summary>
		/// Rebuilds the ranking rows from a fetched page: the page's entries, then a row to
		/// fetch the next page when there is one.
		/// </summary>
		internal void UpdatePage(LeaderboardPage page)
		{
			Page = page;
			var player = RemoteDataModel.Instance.Player;
			var guildId = player != null ? player.GuildId : null;
			var rankings = new List<MainEventLeaderboardRank>();
			if (page.Items != null)
			{
				foreach (var item in page.Items.OrderBy(x => x.Rank))
				{
					bool isMe = StaticLeaderboard.Entity == LeaderboardEntity.Guild
						? item.Id != null && item.Id == guildId
						: player != null && item.Id == player.Id;
					rankings.Add(new MainEventLeaderboardRank
					{
						DisplayType = LbDisplayRankType.Normal,
						StaticLeaderboard = StaticLeaderboard,
						Item = item,
						IsMe = isMe,
					});
				}
			}
			if (page.HasNextPage)
			{
				rankings.Add(new MainEventLeaderboardRank
				{
					DisplayType = LbDisplayRankType.Next,
					StaticLeaderboard = StaticLeaderboard,
					LbPage = page,
				});
			}
			Rankings = rankings;
			Raise(LeaderboardPageChanged, "LeaderboardPage");
		}

		/// <summary>
		/// The goals of a running event are the quest goals whose current period starts inside
		/// the event's time window, other than the home screen's daily rewards.
		/// </summary>
		internal void UpdateGoals()
		{
			var goalList = RemoteDataModel.Instance.PlayerGoalList;
			var start = StaticLeaderboard.GetStartDate(null);
			var end = new MmDateTime(MmDateTime.Now.DateTime + StaticLeaderboard.GetTimeSpanRemaining(null));
			var goals = new List<IMainEventGoal>();
			if (goalList != null && goalList.Goals != null && IsActive())
			{
				foreach (var playerGoal in goalList.Goals)
				{
					var staticGoal = playerGoal.StaticGoal;
					if (staticGoal == null || staticGoal.ClientDisplayType != ClientDisplayType.Quest || staticGoal.HomeDisplayOrder > 0)
					{
						continue;
					}
					var goalStart = staticGoal.GetStartDate(null);
					if (goalStart >= start && goalStart <= end)
					{
						goals.Add(new MainEventGoal(staticGoal, playerGoal));
					}
				}
			}
			Goals = goals;
			Raise(GoalsChanged, "Goals");
		}

		private void Raise(PropertyChangedEventHandler handler, string name)
		{
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
	}
}
