using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;

namespace mastermind.gamedata.models.common
{
	/// <summary>
	/// The side effects of a request, sent by the server among its result objects
	/// ("client_type": "flash_info"): what was earned, and which player values changed (old and
	/// new). The client shows them as reward popups, level-up and league popups and floating
	/// texts. Lists are null when nothing of that kind was earned.
	/// </summary>
	public class FlashInfo : RemoteModel
	{
		public List<CurrencyEarned> CurrencyEarned { get; set; }
		public List<ResourceEarned> ResourcesEarned { get; set; }
		public List<ItemEarned> ItemsEarned { get; set; }
		public List<EquipmentEarned> EquipmentEarned { get; set; }

		/// <summary>
		/// Enhancement experience gained at random by the equipment worked on.
		/// </summary>
		public int EarnedEnhanceRandomXp { get; set; }

		public ChangedValue LeveledUp { get; set; }
		public ChangedValue VipLeveledUp { get; set; }
		public ChangedValue ChangedLeague { get; set; }
		public ChangedValue ChangedTrophies { get; set; }

		/// <summary>
		/// Unix seconds when VIP mode ends, before and after.
		/// </summary>
		public ChangedValue ChangedVipModeEndTime { get; set; }

		/// <summary>
		/// Set by the client once the reward popup has shown this info, so the battle end does
		/// not show a second one. Not part of the server's data.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		public bool RewardPopupWasShownHack { get; set; }
	}
}
