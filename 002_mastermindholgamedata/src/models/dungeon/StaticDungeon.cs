/*
 * Defines the static record for a dungeon, loaded through protobuf and JSON, plus the queries that
 * decide which dungeons a player sees. Event-keyed values are stored as lists of tag/value pairs
 * and exposed through StaticEventField wrappers. Stored id lists are resolved against
 * StaticDataModel when they are read. Unlock and completion checks read the player's dungeon list
 * from RemoteDataModel. The static helpers combine those checks with event activity from
 * StaticEventDataModel and VIP gates on the Player to build the normal, active limited and
 * upcoming limited dungeon lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind;
using mastermind.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.dungeon_tips;
using mastermind.core.util;
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.dungeon
{
    [ProtoContract]
    public class StaticDungeon : StaticLimitedModel, IStaticDungeon
    {
		/// <summary>
		/// Built from EventTextPairs on the first read of EventText and reused after that, so
		/// replacing EventTextPairs later does not change what EventText returns.
		/// </summary>
		private StaticEventField<string> _eventText;
		/// <summary>
		/// Filled by PossibleLoot on first call; a null lookup result leaves it null, so the lookup
		/// runs again next time.
		/// </summary>
		private List<IStaticLoot> _possibleLoot;
		/// <summary>
		/// Passed to GetWhereIdIn by WorldLocations so repeated id resolution can reuse earlier
		/// results.
		/// </summary>
		private readonly ModelValueListCache<IStaticWorldLocation> _worldLocationsCache = new ModelValueListCache<IStaticWorldLocation>();

		/// <summary>
		/// Returns the tag of the first pair, in list order, whose event is currently active. If
		/// EventTextPairs is null or no event is active, it returns an empty string rather than
		/// null.
		/// </summary>
		public string ActiveLimitedTag
		{
			get
			{
				if (EventTextPairs != null)
				{
					foreach (StaticEventFieldPair<string> pair in EventTextPairs)
					{
						if (StaticEventDataModel.Instance.IsActive(pair.Tag, null))
						{
							return pair.Tag;
						}
					}
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// ProtoMember numbers are the wire identity of each field, so changing or reusing a number
		/// makes previously serialized data load into the wrong property.
		/// </summary>
		[ProtoMember(1)]
		public int ArenaHeight { get; set; }

		[ProtoMember(2)]
		public int ArenaWidth { get; set; }

		[ProtoMember(3)]
		public List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }

		[ProtoMember(4)]
		public string DifficultyDisplayName { get; set; }

		[ProtoMember(6), JsonProperty("event_text")]
		public List<StaticEventFieldPair<string>> EventTextPairs { get; set; }
		[JsonIgnore, ProtoIgnore]
		public StaticEventField<string> EventText
		{
			get
			{
				if (_eventText == null)
				{
					_eventText = new StaticEventField<string>(EventTextPairs);
				}

				return _eventText;
			}
		}

		[ProtoMember(7)]
		public int DifficultyPower { get; set; }

		[ProtoMember(8)]
		public int DisplayOrder { get; set; }

		[ProtoMember(9)]
		public List<HeroStartingPosition> EnemyHeroStartingPositions { get; set; }

		[ProtoMember(10), JsonProperty("energy_cost")]
		public List<StaticEventFieldPair<float>> EnergyCostPairs { get; set; }
		/// <summary>
		/// Unlike EventText, this and the other float cost wrappers below create a new
		/// StaticEventField on every read.
		/// </summary>
		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> EnergyCost { get { return new StaticEventField<float>(EnergyCostPairs); } }

		[ProtoMember(11)]
		public int GroupId { get; set; }

		[ProtoMember(12), JsonProperty("heroes")]
		public List<int> HeroesIds { get; set; }
		/// <summary>
		/// Resolves HeroesIds on every read, with no cache passed.
		/// </summary>
		[JsonIgnore, ProtoIgnore]
		public List<IStaticHero> Heroes { get { return StaticDataModel.Instance.GetWhereIdIn<IStaticHero>(HeroesIds, null); } }

		[ProtoMember(13)]
		public List<HeroStartingPosition> HeroStartingPositions { get; set; }

		[ProtoMember(15)]
		public int NumBattles { get; set; }

		[ProtoMember(16)]
		public int NumPlayerHeroes { get; set; }

		[ProtoMember(17)]
		public DungeonType Type { get; set; }

		[ProtoMember(18)]
		public string LevelPrefabName { get; set; }

		[ProtoMember(19)]
		public string LevelLightmapName { get; set; }

		[ProtoMember(20)]
		public MMColor LevelAmbientColor { get; set; }

		[ProtoMember(21)]
		public int LootCategoryGroupId { get; set; }

		[ProtoMember(22)]
		public List<StaticLootMultiplierCostRef> LootMultiplierCost { get; set; }

		[ProtoMember(23)]
		public List<int> RequirementList { get; set; }

		[ProtoMember(24), JsonProperty("spirit_cost")]
		public List<StaticEventFieldPair<float>> SpiritCostPairs { get; set; }
		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> SpiritCost { get { return new StaticEventField<float>(SpiritCostPairs); } }

		[ProtoMember(25), JsonProperty("stamina_cost")]
		public List<StaticEventFieldPair<float>> StaminaCostPairs { get; set; }
		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> StaminaCost { get { return new StaticEventField<float>(StaminaCostPairs); } }

		/// <summary>
		/// A null RequirementList means unlocked. Otherwise the player's dungeon list must be
		/// loaded and every required id must be among the completed ids. Example: requirements [3,
		/// 5] with completed {3} leaves [5] after Except, so Any is true and the dungeon stays
		/// locked. An empty requirement list leaves nothing after Except, so it counts as unlocked.
		/// </summary>
		public bool IsUnlocked()
		{
			return RequirementList == null
				|| (RemoteDataModel.Instance.PlayerDungeonList != null
					&& !RequirementList.Except(RemoteDataModel.Instance.PlayerDungeonList.GetCompletedDungeonStaticIds()).Any());
		}

		/// <summary>
		/// Returns false while the player's dungeon list is not loaded, so an unloaded list reads
		/// as "not completed" rather than failing.
		/// </summary>
		public bool IsCompleted()
		{
			return RemoteDataModel.Instance.PlayerDungeonList != null
				&& RemoteDataModel.Instance.PlayerDungeonList.GetCompletedDungeonStaticIds().Contains(Id);
		}

		public List<IStaticLoot> PossibleLoot()
		{
			if (_possibleLoot != null)
			{
				return _possibleLoot;
			}
			// Result is cached per instance, so loot category changes after the first call are not
			// picked up.
			_possibleLoot = StaticLootCategory.GetLootFromDungeonId(Id);
			return _possibleLoot;
		}

		public string DungeonKey()
		{
			// The key is the decimal text of Id, so two dungeons share a key only if they share an
			// Id.
			return Id.ToString();
		}

		[ProtoMember(26), JsonProperty("player_xp_reward")]
		public List<StaticEventFieldPair<float>> PlayerXpRewardPairs { get; set; }

		[ProtoMember(27)]
		public bool AlwaysShowAutoBattle { get; set; }

		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> PlayerXpReward { get { return new StaticEventField<float>(PlayerXpRewardPairs); } }

		/// <summary>
		/// Returns Normal-type dungeons that pass IsUnlocked, in the order the static data query
		/// yields them.
		/// </summary>
		public static List<IStaticDungeon> GetAvailbleNormalDungeons()
		{
			return StaticDataModel.Instance.GetWhere<IStaticDungeon>(dungeon => dungeon.Type == DungeonType.Normal, null)
				.Where(dungeon => dungeon.IsUnlocked())
				.ToList();
		}

		/// <summary>
		/// Keeps only the first active, unlocked Limited dungeon seen for each GroupId, in query
		/// order. Example: dungeons A (group 4), B (group 4) and C (group 7) yield [A, C]. Note
		/// that no VIP gate is applied here, unlike LockedLimitedDungeons.
		/// </summary>
		public static List<IStaticDungeon> GetUniqueActiveLimitedDungeons()
		{
			List<IStaticDungeon> result = new List<IStaticDungeon>();
			HashSet<int> seenGroupIds = new HashSet<int>();
			List<IStaticDungeon> activeDungeons = StaticDataModel.Instance.GetWhere<IStaticDungeon>(dungeon => dungeon.Type == DungeonType.Limited, null)
				.Where(dungeon => dungeon.IsUnlocked() && StaticEventDataModel.Instance.IsActive(dungeon.LimitedTag, null))
				.ToList();
			foreach (IStaticDungeon dungeon in activeDungeons)
			{
				if (!seenGroupIds.Contains(dungeon.GroupId))
				{
					seenGroupIds.Add(dungeon.GroupId);
					result.Add(dungeon);
				}
			}
			return result;
		}

		/// <summary>
		/// Collects Limited dungeons that are unlocked, not yet active, and start in less than
		/// FutureLimitedDungeonDisplayTimeHours. They are grouped by GroupId with the VIP entry
		/// gate applied, and the groups are sorted by how soon their first member starts. Dungeons
		/// the player cannot enter are dropped, and so is any group left empty.
		/// </summary>
		public static List<List<IStaticDungeon>> LockedLimitedDungeons(Player player)
		{
			List<IStaticDungeon> upcomingDungeons = StaticDataModel.Instance.GetWhere<IStaticDungeon>(dungeon => dungeon.Type == DungeonType.Limited, null)
				.Where(dungeon => dungeon.IsUnlocked()
					&& !StaticEventDataModel.Instance.IsActive(dungeon.LimitedTag, null)
					&& StaticEventDataModel.Instance.GetTimeSpanTillStart(dungeon.LimitedTag, null).TotalHours < StaticGameProp.FutureLimitedDungeonDisplayTimeHours)
				.ToList();
			Dictionary<int, List<IStaticDungeon>> groups = GroupDungeonsByGroupId(upcomingDungeons, player);
			return groups.Values
				.OrderBy(group =>
				{
					// group[0] always exists because GroupDungeonsByGroupId creates a group only
					// when it adds a dungeon to it.
					IStaticLimitedModel first = group[0];
					return first.GetTimeSpanTillStart(null).TotalSeconds;
				})
				.ToList();
		}

		/// <summary>
		/// A dungeon is included when EnterMinVipLevel is 0, or when the player is VIP and their
		/// VipLevel is at least that minimum. Example: a minimum of 3 with a player at level 5 who
		/// is not currently VIP excludes the dungeon. Within a group, dungeons keep their input
		/// order. The order of the dictionary's groups is not defined, so callers sort afterwards.
		/// </summary>
		public static Dictionary<int, List<IStaticDungeon>> GroupDungeonsByGroupId(List<IStaticDungeon> dungeons, Player player)
		{
			Dictionary<int, List<IStaticDungeon>> groups = new Dictionary<int, List<IStaticDungeon>>();
			foreach (IStaticDungeon dungeon in dungeons)
			{
				if (dungeon.EnterMinVipLevel == 0 || (dungeon.EnterMinVipLevel <= player.VipLevel && player.IsVip()))
				{
					List<IStaticDungeon> group;
					if (!groups.TryGetValue(dungeon.GroupId, out group))
					{
						group = new List<IStaticDungeon>();
						groups.Add(dungeon.GroupId, group);
					}
					group.Add(dungeon);
				}
			}
			return groups;
		}

		[ProtoMember(28)]	
		public int CooldownMinutes { get; set; }

        [ProtoMember(29)]
        public StaticCurrencyRewardsRef FinishCooldownCost { get; set; }

        [ProtoMember(30)]
		public int MaxNumAttemptsPerRecurrence { get; set; }

		[ProtoMember(31)]
        public StaticCurrencyRewardsRef ResetAttemptsCost { get; set; }

		[ProtoMember(33), JsonProperty("raid_boss_energy_cost")]
		public List<StaticEventFieldPair<float>> RaidBossEnergyCostAmountPairs { get; set; }
        [JsonIgnore, ProtoIgnore]
        public StaticEventField<float> RaidBossEnergyCostAmount { get { return new StaticEventField<float>(RaidBossEnergyCostAmountPairs); } }

		[ProtoMember(35), JsonProperty("world_locations")]
		public List<int> WorldLocationIds { get; set; }
		/// <summary>
		/// When set, overrides the id-based lookup in WorldLocations; SetDebugLocations writes it
		/// through the setter.
		/// </summary>
		private List<IStaticWorldLocation> _worldLocations;
		[ProtoIgnore, JsonIgnore]
		public List<IStaticWorldLocation> WorldLocations
		{
			// A non-null override wins; otherwise WorldLocationIds are resolved through
			// _worldLocationsCache on each read.
			get
			{
				if (_worldLocations != null)
				{
					return _worldLocations;
				}
				return StaticDataModel.Instance.GetWhereIdIn<IStaticWorldLocation>(WorldLocationIds,_worldLocationsCache);
			}
			set { _worldLocations = value; }
		}

		/// <summary>
		/// Tops WorldLocations up to count entries with placeholder positions and does nothing if
		/// there are already enough. Positions form rows of seven: X runs 120, 220, … 720 while y
		/// is 50. After the seventh entry x exceeds 600, so x resets to 100 and y drops by 100,
		/// giving the next row at y = -50.
		/// </summary>
		public static void SetDebugLocations(IStaticDungeon staticDungeon , int count)
		{
			if (staticDungeon.WorldLocations == null || staticDungeon.WorldLocations.Count < count)
			{
				if (staticDungeon.WorldLocations == null)
				{
					staticDungeon.WorldLocations = new List<IStaticWorldLocation>();
				}
				
				float x = 100;
				float y = 50;
				for (int i = staticDungeon.WorldLocations.Count; i < count; i++)
				{
					// The position uses 20 + x before x advances, so the first entry sits at X
					// 120.
					staticDungeon.WorldLocations.Add(new StaticWorldLocation() { Position = new MMVector3(20 + x, 0 , y) });
					if (x > 600)
					{
						x = 100;
						y -= 100;
                        // The continue skips the x increment so the new row starts at x = 100.
                        continue;
					}
					x += 100;
				}
			}
		}

		[ProtoMember(36), JsonProperty("display_currency_reward_amount")]
		public List<StaticEventFieldPair<float>> DisplayCurrencyRewardAmountPairs { get; set; }
		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> DisplayCurrencyRewardAmount { get { return new StaticEventField<float>(DisplayCurrencyRewardAmountPairs); } }

		[ProtoMember(37), JsonProperty("display_xp_reward_amount")]
		public List<StaticEventFieldPair<float>> DisplayXpRewardAmountPairs { get; set; }
		[ProtoIgnore, JsonIgnore]
		public StaticEventField<float> DisplayXpRewardAmount { get { return new StaticEventField<float>(DisplayXpRewardAmountPairs); } }
	
		[ProtoMember(38), JsonProperty("display_loot_reward_amount")]
		public List<StaticEventFieldPair<float>> DisplayLootRewardAmountPairs { get; set; }
		[ProtoIgnore, JsonIgnore]
		public StaticEventField<float> DisplayLootRewardAmount { get { return new StaticEventField<float>(DisplayLootRewardAmountPairs); } }

	
		[ProtoMember(39), JsonProperty("act_id")]
		public int ActId { get; set; }
		[ProtoIgnore, JsonIgnore]
		public IStaticAct Act
		{
			get
			{
				return StaticDataModel.Instance.Get<IStaticAct>(ActId);
			}
		}

		[ProtoMember(40)]
		public string WorldIcon { get; set; }

		[ProtoMember(41)]
		public string MapDisplayName { get; set; }

		[ProtoMember(42)]
		public string DefeatText { get; set; }

		[ProtoMember(43)]
		public StaticCurrencyRewardsRef PurchaseCost { get; set; } //cost needed to purchase instance of the dungeon from the store

		public bool IsPlayerPurchaseDungeon
		{
			get
			{
				// This and IsGuildPurchaseDungeon are mutually exclusive, and both are false when
				// PurchaseCost is null. The GuildRestock currency alone separates guild purchases
				// from player purchases.
				return PurchaseCost != null  && PurchaseCost.Type != CurrencyType.GuildRestock;	
			}
		}

		public bool IsGuildPurchaseDungeon
		{
			get
			{
				return PurchaseCost != null && PurchaseCost.Type == CurrencyType.GuildRestock;
			}
		}

		[ProtoMember(44)]
		public string StoreDescription { get; set; }

		[ProtoMember(45)]
		public string StoreDisplayName { get; set; }

		[ProtoMember(46)]
		public string StoreIcon { get; set; }

		[ProtoMember(47), JsonProperty("loading_tips")]
		public List<int> LoadingTipIds { get; set; }
		/// <summary>
		/// Matches tips by GroupId rather than Id, so each listed id selects every tip in that
		/// group. Results go through _loadingTipsCache.
		/// </summary>
		[JsonIgnore, ProtoIgnore]		
		public List<IStaticDungeonTip> LoadingTips { get { return StaticDataModel.Instance.GetWhere<IStaticDungeonTip>(tip => LoadingTipIds.Contains(tip.GroupId), _loadingTipsCache); } }
		private readonly ModelValueListCache<IStaticDungeonTip> _loadingTipsCache = new ModelValueListCache<IStaticDungeonTip>();

		[ProtoMember(48), JsonProperty("defeat_tips")]
		public List<int> DefeatTipIds { get; set; }
		[JsonIgnore, ProtoIgnore]	
		public List<IStaticDungeonTip> DefeatTips { get { return StaticDataModel.Instance.GetWhere<IStaticDungeonTip>(tip => DefeatTipIds.Contains(tip.GroupId), _defeatTipsCache); } }
		private readonly ModelValueListCache<IStaticDungeonTip> _defeatTipsCache = new ModelValueListCache<IStaticDungeonTip>();

		[ProtoMember(49), JsonProperty("map_event_text")]
		public List<StaticEventFieldPair<string>> MapEventTextPairs { get; set; }

		/// <summary>
		/// Lazily built from MapEventTextPairs and kept, like _eventText.
		/// </summary>
		private StaticEventField<string> _mapEventText;
		[JsonIgnore, ProtoIgnore]
		public StaticEventField<string> MapEventText
		{
			get
			{
				if (_mapEventText == null)
				{
					_mapEventText = new StaticEventField<string>(MapEventTextPairs);
				}

				return _mapEventText;
			}
		}

		[ProtoMember(50)]
		public int AutoCompleteMinVipLevel { get; set; }

		[ProtoMember(51)]
		public List<StaticMaxResetsPerRecurrenceRef> MaxResetsPerRecurrence { get; set; } // number of times dungeon resets per recurrence

		/// <summary>
		/// Returns the largest Amount among entries the player qualifies for, using the same VIP
		/// rule as dungeon entry. The result is 0 when the list is null or nothing qualifies, and
		/// because it starts at 0, negative amounts also yield 0. Example: entries (2, VIP 0) and
		/// (5, VIP 3) give 5 for a VIP at level 4, but 2 for a non-VIP.
		/// </summary>
		public float GetMaxNumResetsPerRecurrence(Player player) {
			float maxNumResets = 0;
			if(MaxResetsPerRecurrence != null) {
				MaxResetsPerRecurrence.ForEach((StaticMaxResetsPerRecurrenceRef resets) => {
					if (resets.MinVipLevel == 0 || (resets.MinVipLevel <= player.VipLevel && player.IsVip())) {
						maxNumResets = Math.Max(maxNumResets, resets.Amount);
					}
				});
			}
			return maxNumResets;
		}

		/// <summary>
		/// Checked by GroupDungeonsByGroupId; 0 means no VIP requirement.
		/// </summary>
		[ProtoMember(52)]
		public int EnterMinVipLevel { get; set; }

		[ProtoMember(53)]
		public List<StaticAffixGroup> HeroAffixes { get; set; }

		[JsonProperty("koh_energy_cost")]
		[ProtoMember(54)]
		public List<StaticEventFieldPair<float>> KohEnergyCostPairs { get; set; }
		[JsonIgnore, ProtoIgnore]
		public StaticEventField<float> KohEnergyCost { get { return new StaticEventField<float>(KohEnergyCostPairs); } }
	}
}
