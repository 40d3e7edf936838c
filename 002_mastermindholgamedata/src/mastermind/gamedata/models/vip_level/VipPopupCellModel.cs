using Assets.scripts.mastermind.hol.vip.prefabs;
using mastermind.hol.gamedata.models.player;

namespace mastermind.gamedata.models.vip_level
{
	/// <summary>
	/// One VIP level row of the VIP popup, shown against the player's own VIP level.
	/// </summary>
	public class VipPopupCellModel : IVipPopupCellModel
	{
		public IStaticVipLevel StaticVipLevel { get; set; }

		public Player Player { get; set; }

		public string MenuId
		{
			get { return StaticVipLevel != null ? StaticVipLevel.MenuId : string.Empty; }
		}
	}
}
