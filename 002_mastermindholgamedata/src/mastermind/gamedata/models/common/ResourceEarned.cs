using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace mastermind.gamedata.models.common
{
	/// <summary>
	/// An amount of a regenerating resource (energy, stamina ...) gained and where it came from.
	/// </summary>
	public class ResourceEarned : IFlashInfoEarnedItem
	{
		[JsonConverter(typeof(HolEnumConverter))]
		public ResourceType ResourceType { get; set; }
		public int Amount { get; set; }
		public Source Source { get; set; }
	}
}
