using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.item;

namespace mastermind.hol.gamedata.models.equipment
{
	/// <summary>
	/// A piece of equipment granted by a server action, reported in FlashInfo.
	/// </summary>
	public class EquipmentEarned : IFlashInfoEarnedItem
	{
		public int EquipmentUniqueId { get; set; }

		public int StaticEquipmentId { get; set; }

		public Source Source { get; set; }
	}
}
