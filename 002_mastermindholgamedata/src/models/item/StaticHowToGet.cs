using System.Collections.Generic;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.item
{
    /// <summary>
    /// Where an item can be got: a kind of place and the ids of those places, shown up to
    /// MaxNumShown.
    /// </summary>
    [ProtoContract]
    public class StaticHowToGet : StaticModel, IStaticHowToGet
    {
        [ProtoMember(1)]
        public HowToGetType Type { get; set; }

        [ProtoMember(2)]
        public List<int> Values { get; set; }

        [ProtoMember(3)]
        public int MaxNumShown { get; set; }
    }
}
