using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.player;
using Newtonsoft.Json;

namespace mastermind.gamedata.models.harvester
{
	/// <summary>
	/// Another player's mine offered as a raid target, with that player's team power.
	/// </summary>
	public class PlayerHarvesterBattleListItem : RemoteModel, IPlayerHarvester
	{
		public int UniqueId { get; set; }

		public string PlayerId { get; set; }

		public string PlayerName { get; set; }

		public string GuildTag { get; set; }

		public int TeamPower { get; set; }

		public PlayerHarvester Harvester { get; set; }

		[JsonIgnore]
		public string DisplayName
		{
			get { return PlayerInfo.GetDisplayPlayerName(GuildTag, PlayerName); }
		}

		[JsonIgnore]
		public IStaticHarvester StaticHarvester
		{
			get { return Harvester != null ? Harvester.StaticHarvester : null; }
		}

		[JsonIgnore]
		public List<IStaticWorldLocation> WorldLocations
		{
			get { return PlayerHarvester.HarvesterWorldLocations(); }
		}

		public string MineKey()
		{
			return string.Format("pvp_{0}", UniqueId);
		}

		/// <summary>
		/// The fraction of the harvest a raid can take now: what has been harvested so far that
		/// was not stolen yet, but at least the harvester's minimum stealable fraction.
		/// </summary>
		public float GetStealablePercent(MmDateTime now)
		{
			if (Harvester == null)
			{
				return 0f;
			}
			float stealable = Harvester.GetProgress(now) * (1f - Harvester.StolenPercentage);
			var staticHarvester = StaticHarvester;
			return staticHarvester != null ? Math.Max(staticHarvester.MinStealablePercent, stealable) : stealable;
		}
	}
}
