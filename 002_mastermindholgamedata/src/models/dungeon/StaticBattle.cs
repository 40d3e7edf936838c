using System.Linq;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// A battle of a battle group, naming the group of monster categories it spawns.
    /// </summary>
    [ProtoContract]
    public class StaticBattle : StaticModel, IStaticBattle
    {
        [ProtoMember(1)]
        public int GroupId { get; set; }

        [ProtoMember(2)]
        public int MonsterCategoryGroupId { get; set; }

        /// <summary>
        /// The battle category that expands to this battle's group.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public IStaticBattleCategory BattleCategory
        {
            get { return StaticDataModel.Instance.GetWhere<IStaticBattleCategory>(x => x.BattleGroupId == GroupId).FirstOrDefault(); }
        }
    }
}
