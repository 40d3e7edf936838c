using mastermind.gamedata.models.castles;
using mastermind.gamedata.models.harvester;
using mastermind.gamedata.models.pvp_fake_player;
using mastermind.gamedata.models.vip_level;
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Reflection;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.error;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.iap;
using mastermind.hol.gamedata.models.leaderboard;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.news;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.tutorial;
using mastermind.hol.gamedata.models.events;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.local_notifications;
using mastermind.hol.gamedata.models.raidboss;
using mastermind.hol.gamedata.models.dungeon_tips;

namespace mastermind.hol.gamedata.models
{
    /// <summary>
    /// Every table is a List of one row type, tagged with a protobuf field number and a
    /// HolInterfaceMapping. The lookup methods below only work while every mapped property stays a
    /// single-argument generic list.
    /// </summary>
    [ProtoContract]
    public class HolDataModel
    {
        /// <summary>
        /// ProtoMember numbers are the field tags in the serialized data. Renumbering or reusing
        /// one makes existing data load into the wrong table, so new tables need a fresh number. A
        /// table with no rows may come back null rather than empty after deserialization.
        /// </summary>
        [HolInterfaceMapping(typeof(IStaticAffix), TableName = "affix")]
        [ProtoMember(1)]
        public List<StaticAffix> Affix { get; set; }
        [HolInterfaceMapping(typeof(IStaticBattle), TableName = "battle")]
        [ProtoMember(2)]
        public List<StaticBattle> Battle { get; set; }
        [HolInterfaceMapping(typeof(IStaticBattleCategory), TableName = "battle_category")]
        [ProtoMember(3)]
        public List<StaticBattleCategory> BattleCategory { get; set; }
        [HolInterfaceMapping(typeof(IStaticDungeon), TableName = "dungeon")]
        [ProtoMember(4)]
        public List<StaticDungeon> Dungeon { get; set; }
        [HolInterfaceMapping(typeof(IStaticEffect), TableName = "effect")]
        [ProtoMember(5)]
        public List<StaticEffect> Effect { get; set; }
        [HolInterfaceMapping(typeof(IStaticEnhanceMatchBonus), TableName = "enhance_match_bonus")]
        [ProtoMember(6)]
        public List<StaticEnhanceMatchBonus> EnhanceMatchBonus { get; set; }
        [HolInterfaceMapping(typeof(IStaticEquipment), TableName = "equipment")]
        [ProtoMember(7)]
        public List<StaticEquipment> Equipment { get; set; }
        [HolInterfaceMapping(typeof(IStaticEquipmentLevel), TableName = "equipment_level")]
        [ProtoMember(8)]
        public List<StaticEquipmentLevel> EquipmentLevel { get; set; }
        [HolInterfaceMapping(typeof(IStaticEquipmentSlot), TableName = "equipment_slot")]
        [ProtoMember(9)]
        public List<StaticEquipmentSlot> EquipmentSlot { get; set; }
        [HolInterfaceMapping(typeof(IStaticErrorString), TableName = "error_string")]
        [ProtoMember(10)]
        public List<StaticErrorString> ErrorString { get; set; }
        [HolInterfaceMapping(typeof(IStaticGoal), TableName = "goal")]
        [ProtoMember(11)]
        public List<StaticGoal> Goal { get; set; }
        [HolInterfaceMapping(typeof(IStaticGuildRank), TableName = "guild_rank")]
        [ProtoMember(12)]
        public List<StaticGuildRank> GuildRank { get; set; }
        [HolInterfaceMapping(typeof(IStaticHero), TableName = "hero")]
        [ProtoMember(13)]
        public List<StaticHero> Hero { get; set; }
        /// <summary>
        /// Tag 14 is not used by any property here.
        /// </summary>
        [HolInterfaceMapping(typeof(IStaticHomeNews), TableName = "home_news")]
        [ProtoMember(15)]
        public List<StaticHomeNews> HomeNews { get; set; }
        [HolInterfaceMapping(typeof(IStaticIap), TableName = "iap")]
        [ProtoMember(16)]
        public List<StaticIap> Iap { get; set; }
        [HolInterfaceMapping(typeof(IStaticItem), TableName = "item")]
        [ProtoMember(17)]
        public List<StaticItem> Item { get; set; }
        [HolInterfaceMapping(typeof(IStaticLeaderboard), TableName = "leaderboard")]
        [ProtoMember(18)]
        public List<StaticLeaderboard> Leaderboard { get; set; }
        [HolInterfaceMapping(typeof(IStaticLeaderboardTier), TableName = "leaderboard_tier")]
        [ProtoMember(19)]
        public List<StaticLeaderboardTier> LeaderboardTier { get; set; }
        [HolInterfaceMapping(typeof(IStaticLoot), TableName = "loot")]
        [ProtoMember(20)]
        public List<StaticLoot> Loot { get; set; }
        [HolInterfaceMapping(typeof(IStaticLootCategory), TableName = "loot_category")]
        [ProtoMember(21)]
        public List<StaticLootCategory> LootCategory { get; set; }
        [HolInterfaceMapping(typeof(IStaticMonster), TableName = "monster")]
        [ProtoMember(22)]
        public List<StaticMonster> Monster { get; set; }
        [HolInterfaceMapping(typeof(IStaticMonsterCategory), TableName = "monster_category")]
        [ProtoMember(23)]
        public List<StaticMonsterCategory> MonsterCategory { get; set; }
        [HolInterfaceMapping(typeof(IStaticPlayerLevel), TableName = "player_level")]
        [ProtoMember(24)]
        public List<StaticPlayerLevel> PlayerLevel { get; set; }
        [HolInterfaceMapping(typeof(IStaticPvpLeague), TableName = "pvp_league")]
        [ProtoMember(25)]
        public List<StaticPvpLeague> PvpLeague { get; set; }
        [HolInterfaceMapping(typeof(IStaticRarity), TableName = "rarity")]
        [ProtoMember(26)]
        public List<StaticRarity> Rarity { get; set; }
        [HolInterfaceMapping(typeof(IStaticSkill), TableName = "skill")]
        [ProtoMember(27)]
        public List<StaticSkill> Skill { get; set; }
        [HolInterfaceMapping(typeof(IStaticSoundFx), TableName = "sound_fx")]
        [ProtoMember(28)]
        public List<StaticSoundFx> SoundFx { get; set; }
        [HolInterfaceMapping(typeof(IStaticTutorial), TableName = "tutorial")]
        [ProtoMember(29)]
        public List<StaticTutorial> Tutorial { get; set; }
        [HolInterfaceMapping(typeof(IStaticVisualFx), TableName = "visual_fx")]
        [ProtoMember(30)]
        public List<StaticVisualFx> VisualFx { get; set; }
        [HolInterfaceMapping(typeof(IStaticEvent), TableName = "event")]
        [ProtoMember(31)]
        public List<StaticEvent> Event { get; set; }
        /// <summary>
        /// No interface type is given, so TypeForInterface and TableNameForInterface cannot reach
        /// this table by interface; TableNameForClass still finds it by its row type. The same
        /// holds for localization, translation and locale_setting.
        /// </summary>
        [HolInterfaceMapping(TableName = "game_prop")]
        [ProtoMember(32)]
        public List<StaticGamePropEntry> GameProp { get; set; }
        [HolInterfaceMapping(TableName = "localization")]
        [ProtoMember(33)]
        public List<StaticLocalization> Localization { get; set; }
		[HolInterfaceMapping(typeof(IStaticHowToGet), TableName = "how_to_get")]
		[ProtoMember(34)]
		public List<StaticHowToGet> HowToGet { get; set; }
		[HolInterfaceMapping(typeof(IStaticLocalNotification), TableName = "local_notification")]
		[ProtoMember(35)]
		public List<StaticLocalNotification> LocalNotification { get; set; }
		[HolInterfaceMapping(typeof(IStaticHarvester), TableName = "harvester")]
		[ProtoMember(36)]
		public List<StaticHarvester> Harvester { get; set; }
		[HolInterfaceMapping(typeof(IStaticRaidBossDifficulty), TableName = "raid_boss_difficulty")]
		[ProtoMember(37)]
		public List<StaticRaidBossDifficulty> RaidBossDifficulty { get; set; }
		[HolInterfaceMapping(typeof(IStaticWorldLocation), TableName = "world_location")]
		[ProtoMember(38)]
		public List<StaticWorldLocation> WorldLocation { get; set; }
		[HolInterfaceMapping(typeof(IStaticAct), TableName = "act")]
		[ProtoMember(39)]
		public List<StaticAct> Act { get; set; }
		[HolInterfaceMapping(TableName = "translation")]
		[ProtoMember(40)]
		public List<StaticTranslation> Translation { get; set; }
		[HolInterfaceMapping(typeof(IStaticItemUpgradeRank), TableName = "item_upgrade_rank")]
		[ProtoMember(41)]
		public List<StaticItemUpgradeRank> ItemUpgradeRank { get; set; }
		[HolInterfaceMapping(TableName = "locale_setting")]
		[ProtoMember(42)]
		public List<StaticLocaleSetting> LocaleSetting { get; set; }
		[HolInterfaceMapping(typeof(IStaticDungeonTip), TableName = "dungeon_tip")]
		[ProtoMember(43)]
		public List<StaticDungeonTip> DungeonTip { get; set; }
		[HolInterfaceMapping(typeof(IStaticVipLevel), TableName = "vip_level")]
		[ProtoMember(44)]
		public List<StaticVipLevel> VipLevel { get; set; }
        [HolInterfaceMapping(typeof(IStaticKoh), TableName = "koh")]
        [ProtoMember(45)]
        public List<StaticKoh> Koh { get; set; }
        [HolInterfaceMapping(typeof(IStaticKohCastle), TableName = "koh_castle")]
        [ProtoMember(46)]
        public List<StaticKohCastle> KohCastle { get; set; }
        [HolInterfaceMapping(typeof(IStaticPvpFakePlayer), TableName = "pvp_fake_player")]
        [ProtoMember(47)]
        public List<StaticPvpFakePlayer> PvpFakePlayer { get; set; }
        [HolInterfaceMapping(typeof(IStaticKohAffix), TableName = "koh_affix")]
        [ProtoMember(48)]
        public List<StaticKohAffix> KohAffix { get; set; }

        /// <summary>
        /// Maps an interface to the row type of the list that declares it, e.g. IStaticHero gives
        /// StaticHero. Properties are scanned by reflection on every call, and the first matching
        /// property wins. Two properties mapped to the same interface would make the result depend
        /// on property order.
        /// </summary>
        public static Type TypeForInterface(Type type)
        {
            Type t = typeof(HolDataModel);
            foreach (var x in t.GetProperties())
            {
                // Properties without HolInterfaceMapping are skipped, so a list added without the
                // attribute is invisible to all three lookups.
                if (Attribute.GetCustomAttribute(x, typeof(HolInterfaceMapping)) is HolInterfaceMapping attribute)
                {
                    if (attribute.InterfaceType == type)
                    {
                        // x is a List<T>
                        return x.PropertyType.GetGenericArguments()[0];
                    }
                }
            }

            // With no match, the argument comes back unchanged. Passing a row type such as
            // StaticHero, or an unmapped interface, returns that same type, so callers cannot tell
            // "not mapped" from "already concrete".
            return type;
        }

        /// <summary>
        /// Same scan as TypeForInterface, but yields the table name, e.g. IStaticHero gives "hero".
        /// </summary>
        public static string TableNameForInterface(Type type)
        {
            Type t = typeof(HolDataModel);
            foreach (var x in t.GetProperties())
            {
                if (Attribute.GetCustomAttribute(x, typeof(HolInterfaceMapping)) is HolInterfaceMapping attribute)
                {
                    if (attribute.InterfaceType == type)
                    {
                        return attribute.TableName;
                    }
                }
            }

            // Null, not an exception, signals an unmapped interface; callers must check for it.
            return null;
        }

        /// <summary>
        /// Matches on the list's element type rather than the interface, so it is the only lookup
        /// that reaches the tables declared without an interface type, e.g. StaticLocalization
        /// gives "localization".
        /// </summary>
        public static string TableNameForClass(Type type)
        {
            Type t = typeof(HolDataModel);
            foreach (var x in t.GetProperties())
            {
                // Indexing GetGenericArguments()[0] throws if a mapped property is ever made
                // non-generic, because it runs for every attributed property before any match is
                // found.
                if (Attribute.GetCustomAttribute(x, typeof(HolInterfaceMapping)) is HolInterfaceMapping attribute)
                {
                    // x is a List<T>
                    if (x.PropertyType.GetGenericArguments()[0] == type)
                    {
                        return attribute.TableName;
                    }
                }
            }

            // Null when no mapped list holds exactly this type. Only the exact element type
            // matches, so a subclass or interface of a row type finds nothing.
            return null;
        }
    }
}
