using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.mastermind.gamedata.models.guild;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.item
{
    /// <summary>
    /// An item: materials, enchants, chests, keys, dungeon tickets and VIP items, with its prices,
    /// guild upgrade ranks and where to get it; on sale while its event runs.
    /// </summary>
    [ProtoContract]
    public class StaticItem : StaticLimitedModel, IStaticItem
    {
        [ProtoMember(1)]
        public ItemType Type { get; set; }

        [ProtoMember(2)]
        public string DisplayIcon { get; set; }

        [ProtoMember(3)]
        public string Description { get; set; }

        [ProtoMember(4)]
        public string PluralDisplayName { get; set; }

        [ProtoMember(5), JsonProperty("rarity")]
        public int RarityId { get; set; }

        [ProtoMember(6), JsonProperty("skill")]
        public int SkillId { get; set; }

        [ProtoMember(7), JsonProperty("hero_class")]
        public int HeroClassId { get; set; }

        [ProtoMember(8)]
        public List<StaticAffixGroup> Affixes { get; set; }

        [ProtoMember(9)]
        public int BaseEnhanceXp { get; set; }

        [ProtoMember(10)]
        public double DurationHours { get; set; }

        [ProtoMember(11)]
        public double VipModeDurationHours { get; set; }

        [ProtoMember(12)]
        public double MaxDurationHours { get; set; }

        [ProtoMember(13)]
        public List<StaticCurrencyRewardsRef> Costs { get; set; }

        [ProtoMember(14)]
        public bool InStore { get; set; }

        [ProtoMember(15)]
        public int LootCategoryGroupId { get; set; }

        [ProtoMember(16)]
        public int UpgradeRankGroupId { get; set; }

        [ProtoMember(17)]
        public int DungeonId { get; set; }

        [ProtoMember(18)]
        public List<int> HowToGet { get; set; }

        [JsonIgnore, ProtoIgnore]
        public IStaticRarity Rarity { get { return StaticDataModel.Instance.Get<IStaticRarity>(RarityId); } }

        [JsonIgnore, ProtoIgnore]
        public IStaticSkill StaticSkill { get { return StaticDataModel.Instance.Get<IStaticSkill>(SkillId); } }

        [JsonIgnore, ProtoIgnore]
        public IStaticHero HeroClass { get { return StaticDataModel.Instance.Get<IStaticHero>(HeroClassId); } }

        public bool IsEnchant()
        {
            return Type == ItemType.Enchant;
        }

        public bool HasLoot()
        {
            return LootCategoryGroupId > 0;
        }

        public bool HasRank()
        {
            return UpgradeRankGroupId > 0;
        }

        public bool HasGuildStoreCost()
        {
            return Costs != null && Costs.Any(x => x.Type == CurrencyType.GuildCurrency);
        }

        /// <summary>
        /// The price in a currency: the upgrade rank's price when the rank has one, else the
        /// item's own; 0 when it has none.
        /// </summary>
        public int GetCost(CurrencyType type, IStaticItemUpgradeRank rank)
        {
            StaticCurrencyRewardsRef cost = null;
            if (rank != null && rank.Costs != null)
            {
                cost = rank.Costs.FirstOrDefault(x => x.Type == type);
            }
            if (cost == null && Costs != null)
            {
                cost = Costs.FirstOrDefault(x => x.Type == type);
            }
            return cost != null ? cost.Amount : 0;
        }

        public int GetStoreCost()
        {
            return GetCost(CurrencyType.HardCurrency, null);
        }

        public int GetGuildStoreCost()
        {
            return GetCost(CurrencyType.GuildCurrency, null);
        }

        /// <summary>
        /// The guild's upgrade rank of this item in the given ranks; 0 when it has none.
        /// </summary>
        public int GetUpgradeRank(List<GuildItemRank> itemRanks)
        {
            GuildItemRank itemRank = itemRanks == null ? null : itemRanks.FirstOrDefault(x => x.StaticItemId == Id);
            return itemRank != null ? itemRank.Rank : 0;
        }

        private List<IStaticItemUpgradeRank> UpgradeRanks()
        {
            return StaticDataModel.Instance.GetWhere<IStaticItemUpgradeRank>(x => x.GroupId == UpgradeRankGroupId, _ranksCache)
                .OrderBy(x => x.Rank)
                .ToList();
        }
        private readonly ModelValueListCache<IStaticItemUpgradeRank> _ranksCache = new ModelValueListCache<IStaticItemUpgradeRank>();

        /// <summary>
        /// The upgrade rank row the guild has reached for this item (the lowest when it has none).
        /// </summary>
        public IStaticItemUpgradeRank GetCurrentUpgradeRank(List<GuildItemRank> itemRanks)
        {
            int rank = GetUpgradeRank(itemRanks);
            List<IStaticItemUpgradeRank> ranks = UpgradeRanks();
            return ranks.FirstOrDefault(x => x.Rank == rank) ?? ranks.FirstOrDefault();
        }

        /// <summary>
        /// The rank after the one the player's guild has reached; null at the top rank.
        /// </summary>
        public IStaticItemUpgradeRank GetNextUpgradeRank()
        {
            int rank = GetUpgradeRank(GuildStore.PlayerItemRanks);
            return UpgradeRanks().FirstOrDefault(x => x.Rank > rank);
        }

        /// <summary>
        /// What the guild pays to raise this item from its current rank.
        /// </summary>
        public int GetGuildRestockCost()
        {
            IStaticItemUpgradeRank rank = GetCurrentUpgradeRank(GuildStore.PlayerItemRanks);
            return rank != null && rank.UpgradeCost != null ? rank.UpgradeCost.Amount : 0;
        }

        /// <summary>
        /// The item that buys entry to a dungeon.
        /// </summary>
        public static IStaticItem GetItemFromDungeon(IStaticDungeon dungeon)
        {
            if (dungeon == null)
            {
                return null;
            }
            return StaticDataModel.Instance.GetWhere<IStaticItem>(x => x.Type == ItemType.Dungeon && x.DungeonId == dungeon.Id).FirstOrDefault();
        }

        /// <summary>
        /// Items on sale now with a price in the currency (dungeon tickets excluded).
        /// </summary>
        public static List<IStaticItem> GetAllActive(CurrencyType currency)
        {
            return StaticDataModel.Instance.GetAllActive<IStaticItem>(x => x.InStore && x.Type != ItemType.Dungeon && x.Costs != null && x.Costs.Any(c => c.Type == currency));
        }

        /// <summary>
        /// Dungeon tickets on sale now whose dungeon is bought with the currency.
        /// </summary>
        public static List<IStaticItem> GetActivePurchaseDungeons(CurrencyType currency)
        {
            return StaticDataModel.Instance.GetAllActive<IStaticItem>(x => x.InStore && x.Type == ItemType.Dungeon)
                .Where(x =>
                {
                    IStaticDungeon dungeon = StaticDataModel.Instance.Get<IStaticDungeon>(x.DungeonId);
                    return dungeon != null && dungeon.PurchaseCost != null && dungeon.PurchaseCost.Type == currency;
                })
                .ToList();
        }

        [ProtoMember(19)]
        public int DisplayOrder { get; set; }

        public bool IsMaterial()
        {
            return Type == ItemType.Material;
        }

        /// <summary>
        /// Materials that give no enhance experience are used to evolve equipment.
        /// </summary>
        public bool IsEvolveMaterial()
        {
            return IsMaterial() && BaseEnhanceXp <= 0;
        }
    }
}
