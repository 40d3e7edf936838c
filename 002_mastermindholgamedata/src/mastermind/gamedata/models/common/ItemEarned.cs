using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.item;
using Newtonsoft.Json;

namespace mastermind.gamedata.models.common
{
	/// <summary>
	/// A quantity of an item gained (or used up, when negative) and where it came from.
	/// </summary>
	public class ItemEarned : IFlashInfoEarnedItem
	{
		public int StaticItemId { get; set; }
		public int Quantity { get; set; }
		public Source Source { get; set; }

		/// <summary>
		/// The item's static data row.
		/// </summary>
		[JsonIgnore]
		public IStaticItem StaticItem
		{
			get { return StaticDataModel.Instance.Get<IStaticItem>(StaticItemId); }
		}
	}
}
