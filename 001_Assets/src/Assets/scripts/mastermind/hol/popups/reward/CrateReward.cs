/*
 * Holds one crate's contents, read by RewardCrateView.Populate: icon, equipment or items, optional
 * salvaged equipment, and a count.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;

namespace Assets.scripts.mastermind.hol.popups.reward
{
	public class CrateReward
	{
		public string CrateIcon;
		public PlayerEquipment RewardEquipment;
		public List<PlayerItem> RewardItem;
		public IStaticEquipment SalvagedFromEquipment;
		public int Quantity;
	}
}
