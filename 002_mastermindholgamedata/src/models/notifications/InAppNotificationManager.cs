/*
 * Builds the whole badge tree once, as static readonly fields reachable from Root. There are three
 * kinds of leaf. InAppNotificationNewSince takes a string key, a function listing current models
 * and a function picking each model's timestamp. InAppNotificationCount wraps a function that
 * returns a number. InAppNotificationNewIds takes only a key. The list and count functions read
 * RemoteDataModel, StaticDataModel, MainEventManager and the other sources each time they run, not
 * when the fields are built, so the tree exists before any data arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.iap;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.gamedata.models.pvp;

namespace mastermind.hol.gamedata.models.notifications
{
	/// <summary>
	/// Every in-app notification badge of the game, arranged as a tree under Root: each
	/// navigation badge sums the badges of its screen. Leaves count new things since the player
	/// last looked, ids marked new, or things waiting to be claimed.
	/// </summary>
	public static class InAppNotificationManager
	{
		/// <summary>
		/// Starts false and is set only at the end of Initialize. Nothing here sets it back.
		/// </summary>
		public static bool Initialized { get; private set; }

		/// <summary>
		/// Static fields are initialized in the order written, so each badge must be declared above
		/// every group that contains it. A group declared first would receive null for a badge not
		/// yet built, which is why Root comes last.
		/// </summary>
		public static readonly IInAppNotificationRemote Hero1NewItems = NewEquipmentForHero(1);
		public static readonly IInAppNotificationRemote Hero2NewItems = NewEquipmentForHero(2);
		public static readonly IInAppNotificationRemote Hero3NewItems = NewEquipmentForHero(3);
		public static readonly InAppNotificationGroup Hero1 = new InAppNotificationGroup(Hero1NewItems);
		public static readonly InAppNotificationGroup Hero2 = new InAppNotificationGroup(Hero2NewItems);
		public static readonly InAppNotificationGroup Hero3 = new InAppNotificationGroup(Hero3NewItems);
		public static readonly InAppNotificationGroup HeroesNav = new InAppNotificationGroup(Hero1, Hero2, Hero3);

		/// <summary>
		/// Each timestamp picker returns null for a model of any other type. Every NewSince badge
		/// below has the same shape: a type check, then the model's own time field.
		/// </summary>
		public static readonly IInAppNotificationRemote GuildPosts = new InAppNotificationNewSince("guild_posts",
			() => GuildWallPosts(), m => m is guild.GuildWallPost ? ((guild.GuildWallPost)m).TimeCreated : (DateTime?)null);
		public static readonly IInAppNotificationRemote GuildNewMembers = new InAppNotificationNewSince("guild_new_members",
			() => GuildMembers(), m => m is guild.GuildMember ? ((guild.GuildMember)m).TimeJoined : (DateTime?)null);
		public static readonly IInAppNotificationRemote GuildManage = new InAppNotificationNewSince("guild_manage",
			() => GuildJoinRequests(), m => m is guild.GuildJoinRequester ? ((guild.GuildJoinRequester)m).TimeCreated : (DateTime?)null);
		public static readonly InAppNotificationGroup GuildNav = new InAppNotificationGroup(GuildPosts, GuildNewMembers, GuildManage);

		public static readonly IInAppNotificationRemote HarvesterBattleReports = NewPvpReports("harvester_reports", PvpMatchType.PlayerHarvesterPvp);
		public static readonly InAppNotificationGroup HarvesterNav = new InAppNotificationGroup(HarvesterBattleReports);

		public static readonly IInAppNotificationRemote CastlesPlayerKohBattleReports = NewPvpReports("castles_player_reports", PvpMatchType.CastleKohAttack);
		public static readonly IInAppNotificationRemote CastlesGuildKohBattleReports = NewPvpReports("castles_guild_reports", PvpMatchType.CastleKohAttackDefense);
		public static readonly InAppNotificationGroup CastlesReports = new InAppNotificationGroup(CastlesPlayerKohBattleReports, CastlesGuildKohBattleReports);
		/// <summary>
		/// A missing reward list, or a missing PlayerRewards inside it, counts as 0.
		/// </summary>
		public static readonly IInAppNotification CastlesKohRewards = new InAppNotificationCount(() =>
		{
			var rewards = RemoteDataModel.Instance.KohPlayerRewardList;
			return rewards != null && rewards.PlayerRewards != null ? rewards.PlayerRewards.Count : 0;
		});
		public static readonly InAppNotificationGroup CastlesNav = new InAppNotificationGroup(CastlesReports, CastlesKohRewards);

		public static readonly IInAppNotification RaidBossRewards = new InAppNotificationCount(() =>
		{
			var list = RemoteDataModel.Instance.RaidBossDungeonList;
			if (list == null || list.RaidBossDungeons == null)
			{
				return 0;
			}
			// Dungeons with null BattleRewards are skipped before summing. For example, one
			// dungeon with 3 claimable rewards out of 5 plus one with null rewards gives 3.
			return list.RaidBossDungeons.Where(d => d.BattleRewards != null).Sum(d => d.BattleRewards.Count(r => r.IsClaimable()));
		});
		public static readonly InAppNotificationGroup RaidBoss = new InAppNotificationGroup(RaidBossRewards);

		public static readonly IInAppNotificationRemote ChatNewGuildMessages = NewChatMessages("chat_guild", ChannelType.Guild);
		public static readonly IInAppNotificationRemote ChatNewWhisperMessages = NewChatMessages("chat_whisper", ChannelType.Whisper);
		public static readonly InAppNotificationGroup ChatMessages = new InAppNotificationGroup(ChatNewGuildMessages, ChatNewWhisperMessages);

		public static readonly IInAppNotification DailyQuestsNav = new InAppNotificationCount(() =>
		{
			var goals = RemoteDataModel.Instance.PlayerGoalList;
			// Gives 0 until the goal list has loaded. This badge sits directly under Root with no
			// group of its own.
			return goals == null ? 0 : goals.GetDailyQuestGoals().Count(g => g.IsClaimable());
		});

		/// <summary>
		/// Only events whose State is Active are listed, and each is timed by its static
		/// leaderboard's start date.
		/// </summary>
		public static readonly IInAppNotificationRemote EventsNew = new InAppNotificationNewSince("events_new",
			() => MainEventManager.GetEvents().Where(e => e.State == MainEventState.Active).Cast<object>(),
			m => m is IMainEventDisplayModel ? ((IMainEventDisplayModel)m).StaticLeaderboard.GetStartDate(null).DateTime : (DateTime?)null);
		/// <summary>
		/// The claimable count sums NumClaimable over every event MainEventManager returns, not
		/// only the active ones.
		/// </summary>
		public static readonly InAppNotificationGroup EventsNav = new InAppNotificationGroup(EventsNew,
			new InAppNotificationCount(() => MainEventManager.GetEvents().Sum(e => e.NumClaimable())));

		/// <summary>
		/// LimitedStartTime returns null for unlimited dungeons, so only limited ones can be new.
		/// </summary>
		public static readonly IInAppNotificationRemote FightNewLimitedDungeons = new InAppNotificationNewSince("fight_new_limited",
			() => StaticDungeon.GetUniqueActiveLimitedDungeons().Cast<object>(), LimitedStartTime);
		public static readonly InAppNotificationNewIds FightNewPveDungeons = new InAppNotificationNewIds("fight_new_pve");

		public static readonly IInAppNotificationRemote Iaps = new InAppNotificationNewSince("iaps",
			() => StaticIap.GetActiveIaps().Cast<object>(), LimitedStartTime);

		/// <summary>
		/// The three store badges read the same active items and differ only in which price must be
		/// positive, so an item priced in two stores counts in both.
		/// </summary>
		public static readonly IInAppNotificationRemote StoreGemsNewItems = NewStoreItems("store_gems", x => x.GetStoreCost() > 0);
		public static readonly IInAppNotificationRemote StoreGuildNewItems = NewStoreItems("store_guild", x => x.GetGuildStoreCost() > 0);
		public static readonly IInAppNotificationRemote StoreGuildRestockNewItems = NewStoreItems("store_guild_restock", x => x.GetGuildRestockCost() > 0);
		public static readonly InAppNotificationGroup StoreNav = new InAppNotificationGroup(StoreGemsNewItems, StoreGuildNewItems, StoreGuildRestockNewItems);

		public static readonly InAppNotificationGroup Root = new InAppNotificationGroup(
			HeroesNav, GuildNav, HarvesterNav, CastlesNav, RaidBoss, ChatMessages, DailyQuestsNav, EventsNav,
			FightNewLimitedDungeons, FightNewPveDungeons, Iaps, StoreNav);

		/// <summary>
		/// Counts every badge once; from then on the notification loop keeps them current.
		/// </summary>
		public static void Initialize()
		{
			foreach (var notification in Root)
			{
				notification.UpdateCount();
			}
			Initialized = true;
		}

		/// <summary>
		/// Limited offers are new from their start date on; unlimited ones never count as new.
		/// </summary>
		private static DateTime? LimitedStartTime(object model)
		{
			var limited = model as IStaticLimitedModel;
			if (limited == null || !limited.IsLimited())
			{
				return null;
			}
			return limited.GetStartDate(null).DateTime;
		}

		/// <summary>
		/// The key is built from the id, so 2 gives "hero2_new_items". Equipment with no
		/// StaticEquipment or no HeroClass is left out, and a missing equipment list gives an empty
		/// sequence.
		/// </summary>
		private static IInAppNotificationRemote NewEquipmentForHero(int staticHeroId)
		{
			return new InAppNotificationNewSince("hero" + staticHeroId + "_new_items",
				() =>
				{
					var equipmentList = RemoteDataModel.Instance.PlayerEquipmentList;
					return equipmentList == null
						? Enumerable.Empty<object>()
						: equipmentList.GetEquipments(e => e.StaticEquipment != null && e.StaticEquipment.HeroClass != null && e.StaticEquipment.HeroClass.Id == staticHeroId).Cast<object>();
				},
				m => m is equipment.PlayerEquipment ? ((equipment.PlayerEquipment)m).TimeCreated : (DateTime?)null);
		}

		/// <summary>
		/// The match type decides which reports PlayerPvpReportList returns, so badges with
		/// different keys read separate report sets.
		/// </summary>
		private static IInAppNotificationRemote NewPvpReports(string key, PvpMatchType matchType)
		{
			return new InAppNotificationNewSince(key,
				() => PlayerPvpReportList.GetReports(matchType).Cast<object>(),
				m => m is PlayerPvpReport ? ((PlayerPvpReport)m).TimeCreated : (DateTime?)null);
		}

		/// <summary>
		/// Chat messages hold TimeCreated as Unix seconds, which are converted here to a UTC
		/// DateTime.
		/// </summary>
		private static IInAppNotificationRemote NewChatMessages(string key, ChannelType channelType)
		{
			return new InAppNotificationNewSince(key,
				() => ChatNotificationProxy.Instance.Messages(channelType).Cast<object>(),
				m => m is ChatMessage ? DateTimeOffset.FromUnixTimeSeconds(((ChatMessage)m).TimeCreated).UtcDateTime : (DateTime?)null);
		}

		/// <summary>
		/// inStore is passed to GetAllActive as the item filter.
		/// </summary>
		private static IInAppNotificationRemote NewStoreItems(string key, Func<IStaticItem, bool> inStore)
		{
			return new InAppNotificationNewSince(key,
				() => StaticDataModel.Instance.GetAllActive<IStaticItem>(inStore).Cast<object>(),
				LimitedStartTime);
		}

		private static IEnumerable<object> GuildWallPosts()
		{
			var wall = RemoteDataModel.Instance.GuildWall;
			var player = RemoteDataModel.Instance.Player;
			if (wall == null || wall.WallPosts == null)
			{
				return Enumerable.Empty<object>();
			}
			// The player's own posts are excluded by comparing PosterId with the player id. Until
			// the player loads, all posts are returned.
			return wall.WallPosts.Where(p => player == null || p.PosterId != player.Id).Cast<object>();
		}

		private static IEnumerable<object> GuildMembers()
		{
			var guild = RemoteDataModel.Instance.Guild;
			var player = RemoteDataModel.Instance.Player;
			if (guild == null || guild.Members == null)
			{
				return Enumerable.Empty<object>();
			}
			// Leaves out the player's own membership by id, and keeps everyone while the player is
			// not loaded.
			return guild.Members.Where(m => player == null || m.MemberId != player.Id).Cast<object>();
		}

		/// <summary>
		/// Join requests only count for members allowed to accept them.
		/// </summary>
		private static IEnumerable<object> GuildJoinRequests()
		{
			var guild = RemoteDataModel.Instance.Guild;
			var member = RemoteDataModel.Instance.GetGuildMemberInfo();
			// Any missing piece gives an empty sequence: no guild, no request list, no member
			// info, or no "accept_join_request" permission.
			if (guild == null || guild.JoinRequests == null || member == null || !member.HasPermission("accept_join_request"))
			{
				return Enumerable.Empty<object>();
			}
			return guild.JoinRequests.Cast<object>();
		}
	}
}
