using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.item
{
	/// <summary>
	/// Every item stack the player owns, as one server result object.
	/// </summary>
	public class PlayerItemList : RemoteModel
	{
		public List<PlayerItem> Items { get; set; }
	}
}
