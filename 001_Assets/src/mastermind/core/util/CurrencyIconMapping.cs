using System.Collections.Generic;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.core.util
{
	/// <summary>
	/// The small icon sprite of each currency, in the shared icon atlas.
	/// </summary>
	public static class CurrencyIconMapping
	{
		private static readonly Dictionary<CurrencyType, string> IconNames = new Dictionary<CurrencyType, string>
		{
			{ CurrencyType.SoftCurrency, "icon_coin_small" },
			{ CurrencyType.HardCurrency, "icon_gem_small" },
			{ CurrencyType.Energy, "icon_energy_small" },
			{ CurrencyType.Stamina, "icon_stamina_small" },
			{ CurrencyType.GuildCurrency, "icon_guild_currency_small" },
			{ CurrencyType.GuildRestock, "icon_guild_restock_small" },
			{ CurrencyType.PointsCurrency, "icon_badge_points_small" },
			{ CurrencyType.Xp, "icon_xp_small" },
		};

		/// <summary>
		/// Currencies without an entry follow the same pattern: "icon_" + key + "_small".
		/// </summary>
		public static string CurrencyIconName(this CurrencyType currencyType)
		{
			string name;
			if (IconNames.TryGetValue(currencyType, out name))
			{
				return name;
			}

			return string.Format("icon_{0}_small", currencyType.ToString().TitleCaseToKey());
		}
	}
}
