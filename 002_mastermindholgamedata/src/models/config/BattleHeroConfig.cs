using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.mastermind.gamedata.models.guild;
using mastermind.core.util;
using mastermind.gamedata.models.vip_level;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;

namespace mastermind.hol.gamedata.models.config
{
    /// <summary>
    /// One fighter of a battle: which hero or monster it is, where it starts, what it wears and
    /// the skills and affixes it fights with. Hero affixes come from unlocked equipment affixes,
    /// active enchant items for its class, the VIP level, the dungeon and any extra groups.
    /// </summary>
    public class BattleHeroConfig
    {
        private List<LeveledAffix> _affixes = new List<LeveledAffix>();

        public BattleHeroType Type { get; set; }

        /// <summary>
        /// Static hero id for heroes, static monster id for monsters.
        /// </summary>
        public int TypeId { get; set; }

        /// <summary>
        /// The owned hero's or the spawned monster's unique id; 0 for previews and summons.
        /// </summary>
        public int UniqueId { get; set; }

        /// <summary>
        /// True for the player's own heroes.
        /// </summary>
        public bool IsPlayer { get; set; }

        public MMVector3 Position { get; set; }

        /// <summary>
        /// The battle a monster spawns in; null for heroes.
        /// </summary>
        public IStaticBattleCategory BattleCategory { get; set; }

        /// <summary>
        /// The static battle a monster was spawned by; 0 for heroes.
        /// </summary>
        public int StaticBattleId { get; set; }

        public List<PlayerEquipment> Equipment { get; set; }

        /// <summary>
        /// Damage already taken before the battle (a boss hurt by earlier raids).
        /// </summary>
        public long StartDamage { get; set; }

        public bool TrackHealth { get; set; }

        /// <summary>
        /// Extra affix groups put on this fighter for one battle, e.g. by a boss difficulty.
        /// </summary>
        public List<StaticAffixGroup> AdditionalAffixes { get; set; }

        public IStaticHero StaticHero
        {
            get { return Type == BattleHeroType.Hero ? StaticDataModel.Instance.Get<IStaticHero>(TypeId) : null; }
        }

        public IStaticMonster StaticMonster
        {
            get { return Type == BattleHeroType.Monster ? StaticDataModel.Instance.Get<IStaticMonster>(TypeId) : null; }
        }

        /// <summary>
        /// The display name key of the hero or monster.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (Type == BattleHeroType.Monster)
                {
                    return StaticMonster != null ? StaticMonster.DisplayName : null;
                }
                return StaticHero != null ? StaticHero.DisplayName : null;
            }
        }

        public string Character
        {
            get
            {
                if (Type == BattleHeroType.Monster)
                {
                    return StaticMonster != null ? StaticMonster.Character : null;
                }
                return StaticHero != null ? StaticHero.Character : null;
            }
        }

        /// <summary>
        /// A monster's own texture; heroes use their character's.
        /// </summary>
        public string Texture
        {
            get { return StaticMonster != null ? StaticMonster.Texture : null; }
        }

        /// <summary>
        /// A monster's scale; heroes are shown at their natural size.
        /// </summary>
        public float CharacterScale
        {
            get { return StaticMonster != null && StaticMonster.Scale > 0 ? StaticMonster.Scale : 1f; }
        }

        /// <summary>
        /// Fighters with the same key share their loaded character and texture.
        /// </summary>
        public string CacheKey
        {
            get { return string.Format("{0}|{1}", Character, Texture); }
        }

        public List<IStaticSoundFx> DeathSfx
        {
            get { return StaticMonster != null ? StaticMonster.DeathSfx : new List<IStaticSoundFx>(); }
        }

        /// <summary>
        /// A monster's skills, or the skills of a hero's equipment.
        /// </summary>
        public List<LeveledSkill> GetAllSkills()
        {
            if (Type == BattleHeroType.Monster)
            {
                return StaticMonster != null ? StaticMonster.GetLeveledSkills().ToList() : new List<LeveledSkill>();
            }
            var skills = new List<LeveledSkill>();
            if (Equipment != null)
            {
                foreach (PlayerEquipment equipment in Equipment)
                {
                    skills.AddRange(equipment.Skills);
                }
            }
            return skills;
        }

        /// <summary>
        /// Every affix the fighter carries into battle, the additional groups last.
        /// </summary>
        public List<LeveledAffix> GetAllAffixes()
        {
            var affixes = new List<LeveledAffix>(_affixes);
            if (Type == BattleHeroType.Monster && StaticMonster != null)
            {
                AddGroups(affixes, StaticMonster.Affixes);
            }
            AddGroups(affixes, AdditionalAffixes);
            return affixes;
        }

        private static void AddGroups(List<LeveledAffix> affixes, List<StaticAffixGroup> groups)
        {
            if (groups == null)
            {
                return;
            }
            foreach (StaticAffixGroup group in groups)
            {
                affixes.AddRange(group.GetLeveledAffixes());
            }
        }

        public static BattleHeroConfig CreateFromPlayerBattleMonster(PlayerBattleMonster monster)
        {
            return new BattleHeroConfig
            {
                Type = BattleHeroType.Monster,
                TypeId = monster.StaticId,
                UniqueId = monster.UniqueId,
                BattleCategory = monster.StaticBattleCategory,
                StaticBattleId = monster.StaticBattleId,
                TrackHealth = monster.StaticMonster != null && monster.StaticMonster.TrackHealth,
            };
        }

        /// <summary>
        /// One of the player's heroes as it fights now, with the enchants active at timeEntered.
        /// </summary>
        public static BattleHeroConfig CreateFromPlayerHero(PlayerHero playerHero, long timeEntered, IStaticDungeon dungeon, List<StaticAffixGroup> additionalAffixes)
        {
            RemoteDataModel remote = RemoteDataModel.Instance;
            List<GuildItemRank> itemRanks = GuildStore.PlayerItemRanks;
            int vipLevel = remote.Player != null && remote.Player.IsVip() ? remote.Player.VipLevel : 0;
            List<PlayerItem> items = remote.PlayerItemList != null ? remote.PlayerItemList.Items : null;
            BattleHeroConfig config = CreateHero(playerHero.StaticId, remote.PlayerEquipmentForHero(playerHero.StaticId), items, itemRanks, timeEntered, dungeon, vipLevel, additionalAffixes);
            config.UniqueId = playerHero.UniqueId;
            config.IsPlayer = true;
            return config;
        }

        public static BattleHeroConfig CreateFromPlayerHeroId(int staticHeroId, long timeEntered)
        {
            PlayerHero playerHero = RemoteDataModel.Instance.GetPlayerHero(staticHeroId);
            return playerHero != null ? CreateFromPlayerHero(playerHero, timeEntered, null, null) : null;
        }

        /// <summary>
        /// A defending hero of another player, with that player's gear, enchants, guild ranks
        /// and VIP level.
        /// </summary>
        public static BattleHeroConfig CreateFromMatchPlayerHero(DefenderHero defenderHero, List<PlayerEquipment> matchPlayerEquipment, List<PlayerItem> matchPlayerItems, List<GuildItemRank> guildItemRanks, IStaticDungeon dungeon, int matchPlayerVipLevel, List<StaticAffixGroup> additionalAffixes)
        {
            List<PlayerEquipment> equipment = matchPlayerEquipment == null || defenderHero.EquipmentIds == null
                ? new List<PlayerEquipment>()
                : matchPlayerEquipment.Where(x => defenderHero.EquipmentIds.Contains(x.UniqueId)).ToList();
            return CreateHero(defenderHero.StaticId, equipment, matchPlayerItems, guildItemRanks, MmDateTime.Now.UnixTime, dungeon, matchPlayerVipLevel, additionalAffixes);
        }

        private static BattleHeroConfig CreateHero(int staticHeroId, List<PlayerEquipment> equipment, List<PlayerItem> items, List<GuildItemRank> itemRanks, long time, IStaticDungeon dungeon, int vipLevel, List<StaticAffixGroup> additionalAffixes)
        {
            var config = new BattleHeroConfig
            {
                Type = BattleHeroType.Hero,
                TypeId = staticHeroId,
                Equipment = equipment ?? new List<PlayerEquipment>(),
                AdditionalAffixes = additionalAffixes,
            };
            foreach (PlayerEquipment piece in config.Equipment)
            {
                config._affixes.AddRange(piece.GetAffixes(itemRanks));
            }
            if (items != null)
            {
                foreach (PlayerItem item in items)
                {
                    IStaticItem staticItem = item.StaticItem;
                    if (item.IsActiveEnchant(time) && (staticItem.HeroClass == null || staticItem.HeroClass.Id == staticHeroId))
                    {
                        config._affixes.AddRange(item.GetAffixes(itemRanks));
                    }
                }
            }
            if (vipLevel > 0)
            {
                IStaticVipLevel staticVipLevel = StaticDataModel.Instance.GetWhere<IStaticVipLevel>(x => x.Level == vipLevel).FirstOrDefault();
                if (staticVipLevel != null)
                {
                    AddGroups(config._affixes, staticVipLevel.HeroAffixes);
                }
            }
            if (dungeon != null)
            {
                AddGroups(config._affixes, dungeon.HeroAffixes);
            }
            return config;
        }
    }
}
