using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.dungeon
{
	/// <summary>
	/// A dungeon run the player entered: its battles, the loot multiplier bought for it and when
	/// it was entered (unix seconds).
	/// </summary>
	public class PlayerDungeon : RemoteModel
	{
		public int UniqueId { get; set; }

		public int StaticId { get; set; }

		public int TimeEntered { get; set; }

		public int LootMultiplier { get; set; }

		public bool Finished { get; set; }

		public List<PlayerDungeonBattle> Battles { get; set; }

		[JsonIgnore]
		public IStaticDungeon StaticDungeon
		{
			get { return StaticDataModel.Instance.Get<IStaticDungeon>(StaticId); }
		}

		/// <summary>
		/// Entered and neither finished nor quit, so it can be resumed.
		/// </summary>
		public bool IsActive()
		{
			return !Finished && TimeEntered > 0;
		}
	}
}
