using System;
using System.Collections.Generic;
using Assets.Plugins.mastermind.gamedata.models.guild;
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.item
{
	/// <summary>
	/// A stack of one static item the player owns (materials, tickets, enchants). Timed items
	/// such as enchants carry the unix second at which they run out.
	/// </summary>
	public class PlayerItem : RemoteModel, IAffixProvider
	{
		public int StaticId { get; set; }

		public int Quantity { get; set; }

		/// <summary>
		/// Unix seconds at which a timed item stops working; 0 for items that do not expire.
		/// </summary>
		public int EndTime { get; set; }

		[JsonIgnore]
		public IStaticItem StaticItem
		{
			get { return StaticDataModel.Instance.Get<IStaticItem>(StaticId); }
		}

		[JsonIgnore]
		public override string MenuId
		{
			get { return StaticId.ToString(); }
		}

		/// <summary>
		/// Owned and not yet run out at the given unix time.
		/// </summary>
		public bool IsActive(long now)
		{
			return Quantity > 0 && (EndTime == 0 || EndTime > now);
		}

		public bool IsActiveEnchant(long now)
		{
			var staticItem = StaticItem;
			return staticItem != null && staticItem.IsEnchant() && IsActive(now);
		}

		/// <summary>
		/// Time left until EndTime, never negative; zero for items that do not expire.
		/// </summary>
		public TimeSpan GetTimeRemaining()
		{
			if (EndTime == 0)
			{
				return TimeSpan.Zero;
			}
			return TimeSpan.FromSeconds(Math.Max(0, EndTime - MmDateTime.Now.UnixTime));
		}

		/// <summary>
		/// The affixes the item grants: each affix of each of its affix groups at the level of
		/// the item's current guild upgrade rank.
		/// </summary>
		public List<LeveledAffix> GetAffixes(List<GuildItemRank> itemRanks)
		{
			var affixes = new List<LeveledAffix>();
			var staticItem = StaticItem;
			if (staticItem == null || staticItem.Affixes == null)
			{
				return affixes;
			}
			int level = 1;
			if (staticItem.HasRank())
			{
				var rank = staticItem.GetCurrentUpgradeRank(itemRanks);
				if (rank != null)
				{
					level = rank.Level;
				}
			}
			foreach (var affixGroup in staticItem.Affixes)
			{
				foreach (var staticAffixId in affixGroup.StaticAffixIds)
				{
					affixes.Add(new LeveledAffix(staticAffixId, level, affixGroup));
				}
			}
			return affixes;
		}
	}
}
