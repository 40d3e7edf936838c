using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
	/// <summary>
	/// A rank reward of a main event, read from a leaderboard tier and its loot category.
	/// </summary>
	public class MainEventReward : IMainEventReward
	{
		private readonly IStaticLeaderboardTier _tier;

		public MainEventReward(IStaticLeaderboardTier tier)
		{
			_tier = tier;
		}

		public string DisplayName { get { return _tier.DisplayName; } }

		public int MinRank { get { return _tier.MinRank; } }

		public int MaxRank { get { return _tier.MaxRank; } }

		public string MenuId { get { return _tier.MenuId; } }

		/// <summary>
		/// Sums the currency rows of the tier's loot category that pay the currency; soft
		/// currency rows count as coins.
		/// </summary>
		public int GetCurrencyReward(CurrencyType currencyType)
		{
			return StaticLootCategory.GetLootInCategory(_tier.LootCategoryGroupId)
				.Where(loot => (loot.Type == LootType.Currency && loot.RewardId == (int)currencyType)
					|| (loot.Type == LootType.SoftCurrency && currencyType == CurrencyType.SoftCurrency))
				.Sum(loot => loot.Quantity);
		}

		public List<IStaticLoot> GetFeaturedLoot()
		{
			return StaticLootCategory.GetFeaturedLootInCategory(_tier.LootCategoryGroupId)
				.Where(loot => loot.Type != LootType.Currency && loot.Type != LootType.SoftCurrency)
				.ToList();
		}
	}
}
