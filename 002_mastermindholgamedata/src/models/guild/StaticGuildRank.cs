using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.guild
{
    /// <summary>
    /// A rank inside a guild; lower numbers rank higher.
    /// </summary>
    [ProtoContract]
    public class StaticGuildRank : StaticModel, IStaticGuildRank
    {
        [ProtoMember(1)]
        public int Rank { get; set; }

        [ProtoMember(2)]
        public string Description { get; set; }
    }
}
