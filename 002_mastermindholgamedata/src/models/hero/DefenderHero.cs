using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.hero
{
	/// <summary>
	/// A hero of a PvP opponent's defence team, with the unique ids of the opponent's equipment
	/// it wears.
	/// </summary>
	public class DefenderHero : RemoteModel
	{
		public int StaticId { get; set; }

		public List<int> EquipmentIds { get; set; }

		[JsonIgnore]
		public IStaticHero StaticHero
		{
			get { return StaticDataModel.Instance.Get<IStaticHero>(StaticId); }
		}
	}
}
