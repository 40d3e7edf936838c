/*
 * Builds the setup for one fight: arena size, an ordered list of enemy configurations and the
 * player hero configurations. These are drawn from one of four sources: a player dungeon, a raid
 * boss dungeon, a PvP match or a personal raid boss dungeon. The static factories create new
 * instances and call the matching private Initialize overload directly, handing the first battle's
 * player hero list on to each later battle. An instance built any other way is filled lazily: the
 * first Get…HeroConfigs call runs the parameterless Initialize, which picks the source by which
 * ids are set and reads live state from the RemoteDataModel singleton.
 */
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.models.raidboss;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.core.util;
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;
using System;
using Assets.Plugins.mastermind.gamedata.models.guild;

namespace mastermind.hol.gamedata.models.config
{
    [ProtoContract]
    public class BattleConfig : mastermind.hol.gamedata.models.common.StaticModel, mastermind.hol.gamedata.models.common.IHolModel, mastermind.hol.gamedata.models.common.IStaticModel, IBattleConfig
    {
        [ProtoMember(1)]
        public int ArenaWidth { get; set; }

        [ProtoMember(2)]
        public int ArenaHeight { get; set; }

        [ProtoMember(3)]
        public int BattleIndex { get; set; }

        [ProtoMember(4)]
        public int PlayerDungeonUniqueId { get; set; }

        [ProtoMember(5)]
        public int PlayerDungeonBattleUniqueId { get; set; }

        /// <summary>
        /// Separate from the base class's backing field; unlike the base getter, this one has no
        /// fallback to Name.
        /// </summary>
        string _displayName;
        /// <summary>
        /// Hides the base DisplayName under a different protobuf tag, so a BattleConfig stores its
        /// own title, such as the dungeon, battle category or opponent name.
        /// </summary>
        [ProtoMember(7)]
        public new string DisplayName
        {
            get
            {
                return this._displayName;
            }
            set
            {
                this._displayName = value;
            }
        }

        [ProtoMember(9)]
        public int RaidBossDungeonUniqueId { get; set; }

        [ProtoMember(10)]
        public int RaidBossDungeonBattleUniqueId { get; set; }

        [ProtoMember(11)]
        public int RaidBossDifficultyStaticId { get; set; }

        /// <summary>
        /// Not a protobuf member, so it is only filled when a player-dungeon Initialize runs.
        /// </summary>
        public string MapDisplayName { get; set; }

        [ProtoMember(12)]
        public int PlayerRaidBossDungeonUniqueId { get; set; }
        [ProtoMember(13)]
        public int PlayerRaidBossBattleUniqueId { get; set; }
        /// <summary>
        /// Not serialized and only set by the two raid-boss Initialize overloads; it stays 0 for
        /// dungeon and PvP battles.
        /// </summary>
        public int DamageCap { get; private set; }

        [ProtoMember(14)]
        public int TimeLimit { get; set; }

        [ProtoMember(15)]
        public List<StaticAffixGroup> NonPlayerHeroAffixes { get; set; }

        [ProtoMember(16)]
        public List<StaticAffixGroup> PlayerHeroAffixes { get; set; }

        private List<BattleHeroConfig> _playerHeroConfigs;
        /// <summary>
        /// Lazy accessor: on first use of an instance without configs, the parameterless Initialize
        /// rebuilds both hero lists and resets the other battle fields from live data.
        /// </summary>
        public List<BattleHeroConfig> GetPlayerHeroConfigs()
        {
            if (_playerHeroConfigs == null)
                Initialize();
            return _playerHeroConfigs;
        }

        private List<BattleHeroConfig> _nonPlayerHeroConfigs;
        /// <summary>
        /// Same lazy pattern as GetPlayerHeroConfigs; either accessor fills both lists.
        /// </summary>
        public List<BattleHeroConfig> GetNonPlayerHeroConfigs()
        {
            if (_nonPlayerHeroConfigs == null)
                Initialize();
            return _nonPlayerHeroConfigs;
        }

        /// <summary>
        /// Each access searches the current dungeon list again; List.Find returns null when no
        /// dungeon has a matching UniqueId.
        /// </summary>
        private PlayerDungeon PlayerDungeon
        {
            get { return RemoteDataModel.Instance.PlayerDungeonList.Dungeons.Find(x => x.UniqueId == this.PlayerDungeonUniqueId); }
        }

        /// <summary>
        /// Re-evaluated on every access, so repeated uses in one expression run the search more
        /// than once.
        /// </summary>
        private RaidBossDungeon RaidBossDungeon
        {
            get { return RemoteDataModel.Instance.RaidBossDungeonList.RaidBossDungeons.Find(x => x.UniqueId == this.RaidBossDungeonUniqueId); }
        }

        private PlayerPvpBattle PlayerPvpBattle
        {
            get { return RemoteDataModel.Instance.PlayerPvpBattle; }
        }

        private mastermind.hol.gamedata.models.raidboss.PlayerRaidBossDungeon PlayerRaidBossDungeon
        {
            get { return RemoteDataModel.Instance.PlayerRaidBossDungeon; }
        }

        /// <summary>
        /// Returns the start time of whichever source matches first in the order shown, or -1 when
        /// none does.
        /// </summary>
        public int GetTimeEntered()
        {
            // This check uses the battle id for raid bosses, while the parameterless Initialize
            // tests RaidBossDungeonUniqueId.
            if (PlayerDungeonUniqueId > 0)
                return PlayerDungeon.TimeEntered;
            else if (RaidBossDungeonBattleUniqueId > 0)
                return RaidBossDungeon.TimeRaidStarted;
            else if (PlayerPvpBattle != null)
                return PlayerPvpBattle.TimeEntered;
            else if (PlayerRaidBossDungeonUniqueId > 0)
                return PlayerRaidBossDungeon.TimeEntered;
            return -1;
        }

        /// <summary>
        /// Not serialized; true only after the PvP Initialize overload has run on this instance.
        /// </summary>
        public bool IsPvp { get; private set; }

        /// <summary>
        /// Picks the source by priority: player dungeon id, then raid boss dungeon id, then the
        /// presence of a current PvP battle, then personal boss id. It throws a plain Exception
        /// when none applies.
        /// </summary>
        void Initialize()
        {
            if (PlayerDungeonUniqueId > 0)
            {
                var playerDungeon = PlayerDungeon;
                var battle = playerDungeon.Battles.Find(x => x.UniqueId == this.PlayerDungeonBattleUniqueId);
                Initialize(playerDungeon, battle);
            }
            else if (RaidBossDungeonUniqueId > 0)
            {
                // Looks up the battle inside the current raid dungeon by
                // RaidBossDungeonBattleUniqueId and reuses the stored difficulty id.
                Initialize(RaidBossDungeon, RaidBossDungeon.Battles.Find(x => x.UniqueId == this.RaidBossDungeonBattleUniqueId), RaidBossDifficultyStaticId);
            }
            else if (PlayerPvpBattle != null)
            {
                // Rebuilds from the serialized TimeLimit and affix lists, with the live PvP battle
                // from RemoteDataModel.
                Initialize(PlayerPvpBattle, TimeLimit, NonPlayerHeroAffixes, PlayerHeroAffixes);
            }
            else if (PlayerRaidBossDungeonUniqueId > 0)
            {
                Initialize(PlayerRaidBossDungeon, PlayerRaidBossDungeon.Battles.Find(x => x.UniqueId == this.PlayerRaidBossBattleUniqueId), RaidBossDifficultyStaticId);
            }
            else
                throw new Exception("BattleConfig Initialization failed");
        }

        /// <summary>
        /// Only the arena dimensions are copied from the static dungeon.
        /// </summary>
        void InitializeDungeon(IStaticDungeon dungeon)
        {
            this.ArenaWidth = dungeon.ArenaWidth;
            this.ArenaHeight = dungeon.ArenaHeight;
        }

        /// <summary>
        /// Replaces the enemy list outright, so calling this again drops the earlier configs.
        /// </summary>
        void InitializeNonPlayerCharacters(IEnumerable<PlayerBattleMonster> monsters)
        {
            List<BattleHeroConfig> nonPlayerHeroConfigs = new List<BattleHeroConfig>();

            foreach (PlayerBattleMonster monster in monsters)
            {
                var nonPlayerBattleHeroConfig = BattleHeroConfig.CreateFromPlayerBattleMonster(monster);
                nonPlayerHeroConfigs.Add(nonPlayerBattleHeroConfig);
            }

            this._nonPlayerHeroConfigs = nonPlayerHeroConfigs;
            // List.Sort is not stable, so the chain of tie-breakers gives a fixed order. For
            // example, enemies with spawn delays 5 and 0 come out as 0 then 5. Equal delays and
            // category ids fall back to ordinal CacheKey order, then to the text form of Position.
            this._nonPlayerHeroConfigs.Sort((x, y) =>
            {
                int comparison;
                // Only x's category is tested before both x's and y's categories are read.
                if (x.BattleCategory != null)
                {
                    comparison = x.BattleCategory.MinSpawnDelaySeconds.CompareTo(y.BattleCategory.MinSpawnDelaySeconds);
                    if (comparison != 0) return comparison;

                    comparison = x.BattleCategory.Id.CompareTo(y.BattleCategory.Id);
                    if (comparison != 0) return comparison;
                }

                comparison = string.Compare(x.CacheKey, y.CacheKey, StringComparison.Ordinal);
                if (comparison != 0) return comparison;

                return string.Compare(x.Position.ToString(), y.Position.ToString(), StringComparison.Ordinal);
            });
        }

        /// <summary>
        /// Builds opponent heroes from the match player's own equipment, items, guild ranks and VIP
        /// level; the list is left in the order of nonPlayerHeroes and not sorted.
        /// </summary>
        void InitializeNonHeroPvpConfigs(List<DefenderHero> nonPlayerHeroes, IStaticDungeon dungeon, List<PlayerEquipment> matchPlayerEquipment, List<PlayerItem> matchPlayerItems, List<GuildItemRank> guildItemRanks, int matchPlayerVipLevel, List<StaticAffixGroup> additionalAffixes)
        {
            List<BattleHeroConfig> nonPlayerHeroConfigs = new List<BattleHeroConfig>();

            foreach (DefenderHero defenderHero in nonPlayerHeroes)
            {
                var nonPlayerBattleHeroConfig = BattleHeroConfig.CreateFromMatchPlayerHero(defenderHero, matchPlayerEquipment, matchPlayerItems, guildItemRanks, dungeon, matchPlayerVipLevel, additionalAffixes);
                // Opponents are placed using the dungeon's enemy starting positions, not the
                // player-side ones.
                nonPlayerBattleHeroConfig.Position = BattleConfig.PositionForStaticHeroId(defenderHero.StaticId, dungeon.EnemyHeroStartingPositions);
                nonPlayerHeroConfigs.Add(nonPlayerBattleHeroConfig);
            }

            this._nonPlayerHeroConfigs = nonPlayerHeroConfigs;
        }

        /// <summary>
        /// When a list is passed in, it is stored as is and additionalAffixes is not applied.
        /// Configs that receive the same list therefore share one list object, and changes to it
        /// show up in each of them.
        /// </summary>
        void InitializePlayerConfigs(List<BattleHeroConfig> playerConfigs, IStaticDungeon staticDungeon, int timeEntered, List<StaticAffixGroup> additionalAffixes)
        {
            // Builds from every owned hero whose static hero is allowed in this dungeon; heroes
            // not listed in staticDungeon.Heroes are skipped.
            if (playerConfigs == null)
            {
                List<mastermind.hol.gamedata.models.hero.PlayerHero> playerHeroes = RemoteDataModel.Instance.PlayerHeroList.Heroes;

                playerConfigs = new List<BattleHeroConfig>();

                foreach (mastermind.hol.gamedata.models.hero.PlayerHero playerHero in playerHeroes)
                {
                    if (staticDungeon.Heroes.Contains(playerHero.StaticHero))
                    {
                        var battleHero = BattleHeroConfig.CreateFromPlayerHero(playerHero, timeEntered, staticDungeon, additionalAffixes);
                        battleHero.Position = BattleConfig.PositionForStaticHeroId(playerHero.StaticId, staticDungeon.HeroStartingPositions);
                        playerConfigs.Add(battleHero);
                    }
                }
            }
            this._playerHeroConfigs = playerConfigs;
        }

        /// <summary>
        /// The player-dungeon path passes no extra affixes for player heroes.
        /// </summary>
        void Initialize(PlayerDungeon playerDungeon, PlayerDungeonBattle playerDungeonBattle, List<BattleHeroConfig> playerConfigs = null)
        {
            this.PlayerDungeonUniqueId = playerDungeon.UniqueId;
            this.PlayerDungeonBattleUniqueId = playerDungeonBattle.UniqueId;
            // IndexOf gives the battle's zero-based position in the dungeon, or -1 if the battle
            // is not in playerDungeon.Battles.
            this.BattleIndex = playerDungeon.Battles.IndexOf(playerDungeonBattle);

            this.InitializeDungeon(playerDungeon.StaticDungeon);

            this.InitializeNonPlayerCharacters(playerDungeonBattle.Monsters);
            this.InitializePlayerConfigs(playerConfigs, playerDungeon.StaticDungeon, playerDungeon.TimeEntered, null);

            this.DisplayName = playerDungeon.StaticDungeon.DisplayName;
            this.MapDisplayName = playerDungeon.StaticDungeon.MapDisplayName;
        }

        /// <summary>
        /// Raid boss path. The difficulty supplies the damage cap, the time limit and the affixes,
        /// and the player's hero affixes come from the difficulty's HeroAffixes. BattleIndex is not
        /// set here.
        /// </summary>
        void Initialize(RaidBossDungeon raidbossDungeon, RaidBossBattle raidBossBattle, int raidBossDifficultyStaticId, List<BattleHeroConfig> playerConfigs = null)
        {
            this.RaidBossDungeonUniqueId = raidbossDungeon.UniqueId;
            this.RaidBossDungeonBattleUniqueId = raidBossBattle.UniqueId;
            this.RaidBossDifficultyStaticId = raidBossDifficultyStaticId;

            // Fetched once and reused below for affixes, DamageCap and TimeLimit.
            IStaticRaidBossDifficulty staticRaidBossDifficulty = StaticDataModel.Instance.Get<IStaticRaidBossDifficulty>(raidBossDifficultyStaticId);

            IStaticDungeon staticDungeon = raidbossDungeon.StaticDungeon;
            this.InitializeDungeon(staticDungeon);

            this.InitializeNonPlayerCharacters(raidBossBattle.Monsters.Cast<PlayerBattleMonster>());
            // Player heroes use the raid's start time, not an entry time.
            this.InitializePlayerConfigs(playerConfigs, staticDungeon, raidbossDungeon.TimeRaidStarted, staticRaidBossDifficulty.HeroAffixes);

            this.DisplayName = raidBossBattle.StaticBattleCategory.DisplayName;
            this.DamageCap = staticRaidBossDifficulty.DamageCap;
            
            this.TimeLimit = staticRaidBossDifficulty.DurationSeconds;

            // Must run after InitializeNonPlayerCharacters, since it walks the enemy list that
            // call produced; each enemy config gets its monster's current damage and tracked or
            // untracked affixes.
            foreach(BattleHeroConfig playerHeroConfig in _nonPlayerHeroConfigs) 
            {
                // Find returns the first monster with a matching static id, so enemies sharing a
                // TypeId all take that first monster's Damage.
                RaidBossMonster raidBossMonster = raidBossBattle.Monsters.Find(x => x.StaticId == playerHeroConfig.TypeId);
                playerHeroConfig.StartDamage = raidBossMonster.Damage;
                playerHeroConfig.TrackHealth = raidBossMonster.StaticMonster.TrackHealth;
                if (raidBossMonster.StaticMonster.TrackHealth)
                    playerHeroConfig.AdditionalAffixes = staticRaidBossDifficulty.TrackedMonsterAffixes;
                else
                    playerHeroConfig.AdditionalAffixes = staticRaidBossDifficulty.UntrackedMonsterAffixes;
            }
        }

        /// <summary>
        /// PvP path: BattleIndex is forced to 0 and IsPvp is set. The dungeon is looked up by
        /// static id instead of being read from a player dungeon.
        /// </summary>
        void Initialize(PlayerPvpBattle pvpBattle, int timeLimit, List<StaticAffixGroup> nonPlayerHeroAffixes, List<StaticAffixGroup> playerHeroAffixes)
        {
            this.BattleIndex = 0;

            this.IsPvp = true;
            this.TimeLimit = timeLimit;
            this.NonPlayerHeroAffixes = nonPlayerHeroAffixes;
            this.PlayerHeroAffixes = playerHeroAffixes;

            IStaticDungeon staticDungeon = StaticDataModel.Instance.Get<IStaticDungeon>(pvpBattle.DungeonId);
            this.InitializeDungeon(staticDungeon);

            // MatchPlayerEnchants is passed where the helper expects the match player's items.
            this.InitializeNonHeroPvpConfigs(pvpBattle.MatchPlayerHeroes, staticDungeon, pvpBattle.MatchPlayerEquipment, pvpBattle.MatchPlayerEnchants, pvpBattle.MatchPlayerGuildItemRanks, pvpBattle.MatchPlayerVipLevel, nonPlayerHeroAffixes);
            // Player configs are always rebuilt here, since null is passed, and the PvP player
            // hero affixes are applied.
            this.InitializePlayerConfigs(null, staticDungeon, pvpBattle.TimeEntered, playerHeroAffixes);

            // The battle title becomes the opponent's display name.
            this.DisplayName = pvpBattle.DisplayMatchPlayerName;
        }

        /// <summary>
        /// Personal boss path: same flow as the raid boss overload, but player heroes use the
        /// dungeon's TimeEntered and get no extra affixes.
        /// </summary>
        void Initialize(PlayerRaidBossDungeon raidbossDungeon, PlayerRaidBossBattle raidBossBattle, int raidBossDifficultyStaticId, List<BattleHeroConfig> playerConfigs = null)
        {
            this.PlayerRaidBossDungeonUniqueId = raidbossDungeon.UniqueId;
            this.PlayerRaidBossBattleUniqueId = raidBossBattle.UniqueId;
            this.RaidBossDifficultyStaticId = raidBossDifficultyStaticId;

            IStaticRaidBossDifficulty staticPersonalBossDifficulty = StaticDataModel.Instance.Get<IStaticRaidBossDifficulty>(raidBossDifficultyStaticId);

            IStaticDungeon staticDungeon = raidbossDungeon.StaticDungeon;
            this.InitializeDungeon(staticDungeon);

            this.InitializeNonPlayerCharacters(raidBossBattle.Monsters.Cast<PlayerBattleMonster>());
            this.InitializePlayerConfigs(playerConfigs, staticDungeon, raidbossDungeon.TimeEntered, null);

            this.DisplayName = raidBossBattle.StaticBattleCategory.DisplayName;
            this.DamageCap = staticPersonalBossDifficulty.DamageCap;
            this.TimeLimit = staticPersonalBossDifficulty.DurationSeconds;

            foreach (BattleHeroConfig playerHeroConfig in _nonPlayerHeroConfigs)
            {
                RaidBossMonster raidBossMonster = raidBossBattle.Monsters.Find(x => x.StaticId == playerHeroConfig.TypeId);
                playerHeroConfig.StartDamage = raidBossMonster.Damage;
                playerHeroConfig.TrackHealth = raidBossMonster.StaticMonster.TrackHealth;
                if (raidBossMonster.StaticMonster.TrackHealth)
                    playerHeroConfig.AdditionalAffixes = staticPersonalBossDifficulty.TrackedMonsterAffixes;
                else
                    playerHeroConfig.AdditionalAffixes = staticPersonalBossDifficulty.UntrackedMonsterAffixes;
            }
        }

        #region Factories
        /// <summary>
        /// Creates one config per battle, in order, and returns an empty list if the dungeon has no
        /// battles. The first battle builds the player hero list and each later battle reuses it;
        /// for example, three battles yield BattleIndex 0, 1 and 2, all sharing one player list.
        /// </summary>
        public static List<IBattleConfig> CreateFromPlayerDungeon(PlayerDungeon playerDungeon)
        {
            List<IBattleConfig> battleConfigs = new List<IBattleConfig>();

            List<BattleHeroConfig> playerConfigs = null;
            foreach (PlayerDungeonBattle battle in playerDungeon.Battles)
            {
                BattleConfig battleConfig = new BattleConfig();
                battleConfig.Initialize(playerDungeon, battle, playerConfigs);
                battleConfigs.Add(battleConfig);
                // The list was already set by Initialize, so this call returns it without
                // triggering a lazy rebuild.
                playerConfigs = battleConfig.GetPlayerHeroConfigs();
            }

            return battleConfigs;
        }

        /// <summary>
        /// PvP always produces exactly one battle config.
        /// </summary>
        public static List<IBattleConfig> CreateFromPvpBattle(PlayerPvpBattle pvpBattle, int timeLimit, List<StaticAffixGroup> nonPlayerHeroAffixes, List<StaticAffixGroup> playerHeroAffixes)
        {
            BattleConfig battleConfig = new BattleConfig();
            battleConfig.Initialize(pvpBattle, timeLimit, nonPlayerHeroAffixes, playerHeroAffixes);
            return new List<IBattleConfig>() { battleConfig };
        }

        /// <summary>
        /// Uses the battles passed in rather than reading them from the dungeon, sharing player
        /// configs across them as the dungeon factory does.
        /// </summary>
        public static List<IBattleConfig> CreateFromRaidBoss(RaidBossDungeon raidBossDungeon, List<RaidBossBattle> raidBossBattles, int staticRaidBossDifficultyId)
        {
            List<IBattleConfig> battleConfigs = new List<IBattleConfig>();

            List<BattleHeroConfig> playerConfigs = null;
            foreach (RaidBossBattle raidBossBattle in raidBossBattles)
            {
                BattleConfig battleConfig = new BattleConfig();
                battleConfig.Initialize(raidBossDungeon, raidBossBattle, staticRaidBossDifficultyId, playerConfigs);
                battleConfigs.Add(battleConfig);
                playerConfigs = battleConfig.GetPlayerHeroConfigs();
            }

            return battleConfigs;
        }

        /// <summary>
        /// Personal boss counterpart of CreateFromRaidBoss, with the same sharing of player
        /// configs.
        /// </summary>
        public static List<IBattleConfig> CreateFromPersonalBoss(PlayerRaidBossDungeon playerRaidBossDungeon, List<PlayerRaidBossBattle> bossBattles, int staticDifficultyId)
        {
            List<IBattleConfig> battleConfigs = new List<IBattleConfig>();

            List<BattleHeroConfig> playerConfigs = null;
            foreach (PlayerRaidBossBattle raidBossBattle in bossBattles)
            {
                BattleConfig battleConfig = new BattleConfig();
                battleConfig.Initialize(playerRaidBossDungeon, raidBossBattle, staticDifficultyId, playerConfigs);
                battleConfigs.Add(battleConfig);
                playerConfigs = battleConfig.GetPlayerHeroConfigs();
            }

            return battleConfigs;
        }
        #endregion

        /// <summary>
        /// Linear search that returns the first entry whose hero id matches.
        /// </summary>
        static MMVector3 PositionForStaticHeroId(int staticHeroId, List<HeroStartingPosition> startingPositions)
        {
            foreach (HeroStartingPosition position in startingPositions)
                if (position.Hero.Id == staticHeroId)
                    return position.Position;
            // A hero with no listed starting position is placed at the zero vector.
            return MMVector3.zero;
        }
    }
}
