using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using Newtonsoft.Json;

namespace mastermind.gamedata.models.harvester
{
	/// <summary>
	/// One of the player's mines: which static harvester it is, its state, when its harvest
	/// ends (unix seconds) and how much of it other players stole.
	/// </summary>
	public class PlayerHarvester : RemoteModel, IPlayerHarvester
	{
		public int UniqueId { get; set; }

		public int StaticId { get; set; }

		public HarvesterState State { get; set; }

		[JsonProperty("end_time")]
		public int EndTimeSeconds { get; set; }

		/// <summary>
		/// Fraction of the harvest taken by raiders, 0 to 1.
		/// </summary>
		public float StolenPercentage { get; set; }

		[JsonIgnore]
		public MmDateTime EndTime
		{
			get { return new MmDateTime(DateTimeOffset.FromUnixTimeSeconds(EndTimeSeconds).UtcDateTime); }
		}

		[JsonIgnore]
		public IStaticHarvester StaticHarvester
		{
			get { return StaticDataModel.Instance.Get<IStaticHarvester>(StaticId); }
		}

		[JsonIgnore]
		public List<IStaticWorldLocation> WorldLocations
		{
			get { return HarvesterWorldLocations(); }
		}

		public string MineKey()
		{
			return string.Format("{0}_{1}", StaticId, UniqueId);
		}

		/// <summary>
		/// Time until the harvest ends, never negative.
		/// </summary>
		public TimeSpan GetTimeRemaining(MmDateTime now)
		{
			return TimeSpan.FromSeconds(Math.Max(0, EndTimeSeconds - now.UnixTime));
		}

		/// <summary>
		/// Fraction of the harvest duration that has passed at the given time, 0 to 1.
		/// </summary>
		public float GetProgress(MmDateTime now)
		{
			var staticHarvester = StaticHarvester;
			double durationSeconds = staticHarvester != null ? staticHarvester.HarvestDurationHours * 3600.0 : 0;
			if (durationSeconds <= 0)
			{
				return 1f;
			}
			double remaining = GetTimeRemaining(now).TotalSeconds;
			return (float)Math.Max(0, Math.Min(1, (durationSeconds - remaining) / durationSeconds));
		}

		/// <summary>
		/// Mines are placed on the world locations of the active harvester dungeon.
		/// </summary>
		internal static List<IStaticWorldLocation> HarvesterWorldLocations()
		{
			var dungeon = StaticDataModel.Instance.GetAllActive<IStaticDungeon>(d => d.Type == DungeonType.Harvester).FirstOrDefault();
			return dungeon != null && dungeon.WorldLocations != null ? dungeon.WorldLocations : new List<IStaticWorldLocation>();
		}
	}
}
