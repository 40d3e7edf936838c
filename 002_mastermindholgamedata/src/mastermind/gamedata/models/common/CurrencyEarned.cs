using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace mastermind.gamedata.models.common
{
	/// <summary>
	/// An amount of a currency gained (or spent, when negative) and where it came from.
	/// </summary>
	public class CurrencyEarned : IFlashInfoEarnedItem
	{
		[JsonConverter(typeof(HolEnumConverter))]
		public CurrencyType CurrencyType { get; set; }
		public int Amount { get; set; }
		public Source Source { get; set; }
	}
}
