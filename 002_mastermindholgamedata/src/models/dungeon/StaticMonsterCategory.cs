/*
 * Maps a monster category group to one monster id. Monster resolves that id through
 * StaticDataModel on every read and is left out of JSON and protobuf data.
 */
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// One monster of a monster category group.
    /// </summary>
    [ProtoContract]
    public class StaticMonsterCategory : StaticModel, IStaticMonsterCategory
    {
        [ProtoMember(1)]
        public int GroupId { get; set; }

        [ProtoMember(2)]
        public int MonsterId { get; set; }

        [JsonIgnore, ProtoIgnore]
        public IStaticMonster Monster
        {
            get { return StaticDataModel.Instance.Get<IStaticMonster>(MonsterId); }
        }
    }
}
