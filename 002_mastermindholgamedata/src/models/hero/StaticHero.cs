using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.hero
{
    /// <summary>
    /// A hero the player can own.
    /// </summary>
    [ProtoContract]
    public class StaticHero : StaticModel, IStaticHero
    {

        [ProtoMember(1)]
        public string Character { get; set; }

        [ProtoMember(2)]
        public string EquipAnim { get; set; }
    }
}
