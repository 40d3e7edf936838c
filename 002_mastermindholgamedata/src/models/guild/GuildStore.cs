using System.Collections.Generic;
using Assets.Plugins.mastermind.gamedata.models.guild;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.gamedata.models.guild
{
	/// <summary>
	/// The guild store as one server result object: the guild's restock currency, the upgrade
	/// ranks the guild bought for items, the ranks the player holds, and a bought guild dungeon.
	/// </summary>
	public class GuildStore : RemoteModel
	{
		public long GuildRestockCurrency { get; set; }

		public List<GuildItemRank> ItemRanks { get; set; }

		/// <summary>
		/// The guild item ranks of the player's guild store, empty outside a guild.
		/// </summary>
		public static List<GuildItemRank> PlayerItemRanks
		{
			get
			{
				var guildStore = RemoteDataModel.Instance.GuildStore;
				return guildStore != null && guildStore.ItemRanks != null ? guildStore.ItemRanks : new List<GuildItemRank>();
			}
		}

		public PurchaseDungeonInfo PurchaseDungeonInfo { get; set; }
	}
}
