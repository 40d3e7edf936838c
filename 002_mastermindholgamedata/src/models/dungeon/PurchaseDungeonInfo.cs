using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.dungeon
{
	/// <summary>
	/// A dungeon group bought from the store (by the player or for the guild), open until its
	/// end time (unix seconds).
	/// </summary>
	public class PurchaseDungeonInfo : RemoteModel
	{
		public int GroupId { get; set; }

		public int EndTime { get; set; }

		public bool IsActive()
		{
			return EndTime > MmDateTime.Now.UnixTime;
		}

		/// <summary>
		/// The static dungeons of the bought group.
		/// </summary>
		[JsonIgnore]
		public List<IStaticDungeon> StaticDungeons
		{
			get { return StaticDataModel.Instance.GetWhere<IStaticDungeon>(d => d.GroupId == GroupId, null); }
		}
	}
}
