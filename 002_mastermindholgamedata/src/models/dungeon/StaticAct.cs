using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// An act of a world map: a region holding groups of dungeons, with its camera bounds.
    /// </summary>
    [ProtoContract]
    public class StaticAct : StaticModel, IStaticAct
    {
        [ProtoMember(1)]
        public DungeonType DungeonType { get; set; }

        [ProtoMember(2)]
        public bool IsActive { get; set; }

        [ProtoMember(3)]
        public MMVector3 LabelPosition { get; set; }

        [ProtoMember(4)]
        public MMVector3 PanBottomLeft { get; set; }

        [ProtoMember(5)]
        public MMVector3 PanTopRight { get; set; }

        [ProtoMember(6)]
        public int RarityId { get; set; }

        /// <summary>
        /// The dungeons of this act grouped by GroupId, groups in order of their lowest display
        /// order and each group ordered by display order.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public List<List<IStaticDungeon>> DungeonGroups
        {
            get
            {
                return StaticDataModel.Instance.GetWhere<IStaticDungeon>(x => x.ActId == Id, _dungeonsCache)
                    .GroupBy(x => x.GroupId)
                    .Select(g => g.OrderBy(x => x.DisplayOrder).ToList())
                    .OrderBy(g => g[0].DisplayOrder)
                    .ToList();
            }
        }
        private readonly ModelValueListCache<IStaticDungeon> _dungeonsCache = new ModelValueListCache<IStaticDungeon>();

        /// <summary>
        /// An act is open once any of its dungeons is unlocked.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public bool IsUnlocked
        {
            get { return DungeonGroups.Any(g => g.Any(x => x.IsUnlocked())); }
        }

        /// <summary>
        /// The act a dungeon belongs to: the one it names, else the first act of its kind.
        /// </summary>
        public static IStaticAct ActForDungeon(IStaticDungeon dungeon)
        {
            if (dungeon == null)
            {
                return null;
            }
            return dungeon.Act ?? StaticDataModel.Instance.GetWhere<IStaticAct>(x => x.DungeonType == dungeon.Type).FirstOrDefault();
        }
    }
}
