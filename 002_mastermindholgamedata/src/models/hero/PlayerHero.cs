using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.hero
{
	/// <summary>
	/// One of the player's heroes and the unique ids of the equipment it wears.
	/// </summary>
	public class PlayerHero : RemoteModel
	{
		public int UniqueId { get; set; }

		public int StaticId { get; set; }

		public List<int> EquipmentIds { get; set; }

		[JsonIgnore]
		public IStaticHero StaticHero
		{
			get { return StaticDataModel.Instance.Get<IStaticHero>(StaticId); }
		}

		public bool IsEquippedOnHero(PlayerEquipment playerEquipment)
		{
			return playerEquipment != null && EquipmentIds != null && EquipmentIds.Contains(playerEquipment.UniqueId);
		}

		/// <summary>
		/// The hero's power: the summed power scores of the owned equipment it wears.
		/// </summary>
		[JsonIgnore]
		public int Power
		{
			get
			{
				var equipmentList = RemoteDataModel.Instance.PlayerEquipmentList;
				if (equipmentList == null)
				{
					return 0;
				}
				return equipmentList.GetEquipments(IsEquippedOnHero).Sum(e => e.PowerScore);
			}
		}
	}
}
