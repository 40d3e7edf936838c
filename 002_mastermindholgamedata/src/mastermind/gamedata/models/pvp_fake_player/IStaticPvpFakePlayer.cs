using mastermind.hol.gamedata.models.common;

namespace mastermind.gamedata.models.pvp_fake_player
{
    /// <summary>
    /// A row of the pvp_fake_player table.
    /// </summary>
    public interface IStaticPvpFakePlayer : IStaticModel
    {
    }
}
