using mastermind.hol.gamedata.models.common;
using mastermind.gamedata.models.vip_level;
using mastermind.hol.gamedata.models.player;

namespace Assets.scripts.mastermind.hol.vip.prefabs
{
    /// <summary>
    /// One row of the VIP popup: a VIP tier shown against the player's own level.
    /// </summary>
    public interface IVipPopupCellModel : IHolModel
    {
        IStaticVipLevel StaticVipLevel { get; }
        Player Player { get; }
    }
}
