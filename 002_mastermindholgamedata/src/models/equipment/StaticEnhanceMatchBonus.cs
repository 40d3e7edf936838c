using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
    /// <summary>
    /// A row of the enhance_match_bonus table; callers read only its id and names.
    /// </summary>
    [ProtoContract]
    public class StaticEnhanceMatchBonus : StaticModel, IStaticEnhanceMatchBonus
    {
    }
}
