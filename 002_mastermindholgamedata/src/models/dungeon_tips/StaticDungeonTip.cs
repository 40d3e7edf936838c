using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon_tips
{
    /// <summary>
    /// A tip shown while a dungeon loads or after a defeat; tips are picked by group.
    /// </summary>
    [ProtoContract]
    public class StaticDungeonTip : StaticModel, IStaticDungeonTip
    {
        [ProtoMember(1)]
        public int GroupId { get; set; }

        [ProtoMember(2)]
        public string Description { get; set; }
    }
}
