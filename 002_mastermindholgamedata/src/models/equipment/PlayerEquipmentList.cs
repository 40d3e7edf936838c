using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
	/// <summary>
	/// All equipment the player owns, as one server result object.
	/// </summary>
	public class PlayerEquipmentList : RemoteModel
	{
		public List<PlayerEquipment> Equipment { get; set; }

		public List<PlayerEquipment> GetEquipments()
		{
			return Equipment ?? new List<PlayerEquipment>();
		}

		public List<PlayerEquipment> GetEquipments(Predicate<PlayerEquipment> filter)
		{
			return GetEquipments().FindAll(filter);
		}

		/// <summary>
		/// The owned copy with the same unique id, i.e. the current state of a piece that may
		/// have been held since an earlier response; null once it is gone.
		/// </summary>
		public PlayerEquipment GetEquipment(PlayerEquipment playerEquipment)
		{
			return GetEquipments().FirstOrDefault(x => x.UniqueId == playerEquipment.UniqueId);
		}
	}
}
