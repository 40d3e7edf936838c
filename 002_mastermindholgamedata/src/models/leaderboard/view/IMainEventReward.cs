using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
	/// <summary>
	/// The reward for finishing a main event's leaderboard within a rank range.
	/// </summary>
	public interface IMainEventReward : IHolModel
	{
		string DisplayName { get; }

		int MinRank { get; }

		int MaxRank { get; }

		/// <summary>
		/// The amount of the currency the reward pays, 0 if none.
		/// </summary>
		int GetCurrencyReward(CurrencyType currencyType);

		/// <summary>
		/// The featured loot (not currency) the reward grants.
		/// </summary>
		List<IStaticLoot> GetFeaturedLoot();
	}
}
