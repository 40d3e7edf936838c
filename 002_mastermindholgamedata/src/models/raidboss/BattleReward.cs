using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.raidboss
{
	/// <summary>
	/// A reward the player earned in a raid battle (a share of the battle category's rewards),
	/// claimable once.
	/// </summary>
	public class BattleReward : RemoteModel
	{
		public int UniqueId { get; set; }

		public int StaticBattleCategoryId { get; set; }

		/// <summary>
		/// Share of the battle category's rewards, 0 to 1.
		/// </summary>
		public float RewardPercentage { get; set; }

		public bool Claimed { get; set; }

		[JsonIgnore]
		public IStaticBattleCategory StaticBattleCategory
		{
			get { return StaticDataModel.Instance.Get<IStaticBattleCategory>(StaticBattleCategoryId); }
		}

		[JsonIgnore]
		public override string MenuId
		{
			get { return UniqueId.ToString(); }
		}

		public bool IsClaimable()
		{
			return !Claimed;
		}
	}
}
