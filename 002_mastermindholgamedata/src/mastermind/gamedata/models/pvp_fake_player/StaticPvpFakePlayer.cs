using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.gamedata.models.pvp_fake_player
{
    /// <summary>
    /// A computer opponent of player-versus-player; callers read only its id and names.
    /// </summary>
    [ProtoContract]
    public class StaticPvpFakePlayer : StaticModel, IStaticPvpFakePlayer
    {
    }
}
