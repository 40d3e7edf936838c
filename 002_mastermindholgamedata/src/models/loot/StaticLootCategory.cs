using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.gamedata.models.loot
{
    /// <summary>
    /// One loot entry of a loot category group, and whether it is featured.
    /// </summary>
    [ProtoContract]
    public class StaticLootCategory : StaticModel, IStaticLootCategory
    {
        [ProtoMember(1)]
        public int GroupId { get; set; }

        [ProtoMember(2)]
        public int LootId { get; set; }

        [ProtoMember(3)]
        public bool IsFeatured { get; set; }

        [JsonIgnore, ProtoIgnore]
        public IStaticLoot Loot { get { return StaticDataModel.Instance.Get<IStaticLoot>(LootId); } }

        /// <summary>
        /// The loot of a category group, in table order. The caches, when given, keep the
        /// group's rows and its loot for the loaded data.
        /// </summary>
        public static List<IStaticLoot> GetLootInCategory(int groupId, ModelValueListCache<IStaticLootCategory> categoryCache = null, ModelValueListCache<IStaticLoot> lootCache = null)
        {
            List<IStaticLootCategory> categories = StaticDataModel.Instance.GetWhere<IStaticLootCategory>(x => x.GroupId == groupId, categoryCache);
            return StaticDataModel.Instance.GetWhereIdIn(categories.Select(x => x.LootId).ToList(), lootCache);
        }

        /// <summary>
        /// The featured loot of a category group, in table order.
        /// </summary>
        public static List<IStaticLoot> GetFeaturedLootInCategory(int groupId)
        {
            return LootOf(StaticDataModel.Instance.GetWhere<IStaticLootCategory>(x => x.GroupId == groupId && x.IsFeatured));
        }

        /// <summary>
        /// Everything a dungeon can drop: its own category group and those of its battles, each
        /// loot once.
        /// </summary>
        public static List<IStaticLoot> GetLootFromDungeonId(int dungeonId)
        {
            var groupIds = new List<int>();
            IStaticDungeon dungeon = StaticDataModel.Instance.Get<IStaticDungeon>(dungeonId);
            if (dungeon != null)
            {
                groupIds.Add(dungeon.LootCategoryGroupId);
            }
            groupIds.AddRange(StaticDataModel.Instance.GetWhere<IStaticBattleCategory>(x => x.DungeonId == dungeonId).Select(x => x.LootCategoryGroupId));
            return LootOf(StaticDataModel.Instance.GetWhere<IStaticLootCategory>(x => groupIds.Contains(x.GroupId)))
                .Distinct()
                .ToList();
        }

        private static List<IStaticLoot> LootOf(List<IStaticLootCategory> categories)
        {
            return categories.Select(x => x.Loot).Where(x => x != null).ToList();
        }
    }
}
