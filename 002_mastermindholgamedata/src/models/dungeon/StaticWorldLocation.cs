using ProtoBuf;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// A spot on a world map where a dungeon, castle or harvester is shown.
    /// </summary>
    [ProtoContract]
    public class StaticWorldLocation : StaticModel, IStaticWorldLocation
    {
        [ProtoMember(1)]
        public MMVector3 Position { get; set; }
    }
}
