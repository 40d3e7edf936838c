using System;
using System.Linq;
using mastermind.core.util;
using mastermind.gamedata.models.vip_level;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.property;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.player
{
	/// <summary>
	/// The signed-in player's own record as the server sends it: names, level and experience,
	/// currencies, the five regenerating resources with the time each was last updated, VIP state
	/// and guild membership.
	/// </summary>
	public class Player : RemoteModel
	{
		private int _energy;
		private int _stamina;
		private int _spirit;
		private int _raidBossEnergy;
		private int _kohEnergy;

		public string Id { get; set; }

		public string PlayerName { get; set; }

		/// <summary>
		/// Unix seconds of the last name change; 0 means the player has never chosen a name.
		/// </summary>
		public int PlayerNameLastUpdated { get; set; }

		public int Level { get; set; }

		/// <summary>
		/// Experience gained inside the current level, and the experience that level needs.
		/// </summary>
		public int XpForLevel { get; set; }

		public int TotalXpForLevel { get; set; }

		public long SoftCurrency { get; set; }

		public long HardCurrency { get; set; }

		public long PersonalGuildCurrency { get; set; }

		public int Trophies { get; set; }

		/// <summary>
		/// Consecutive PvP wins.
		/// </summary>
		public int PvpStreak { get; set; }

		public bool TutorialComplete { get; set; }

		public int StaticLeagueId { get; set; }

		public string GuildId { get; set; }

		public string GuildTag { get; set; }

		public int VipLevel { get; set; }

		public int VipXpForVipLevel { get; set; }

		public int TotalVipXpForVipLevel { get; set; }

		/// <summary>
		/// Unix seconds at which the paid VIP mode ends.
		/// </summary>
		public int VipModeEndTime { get; set; }

		public int TotalEnergy { get; set; }
		public int TotalStamina { get; set; }
		public int TotalSpirit { get; set; }
		public int TotalRaidbossEnergy { get; set; }
		public int TotalKohEnergy { get; set; }

		/// <summary>
		/// Unix seconds (fractional) at which the server last set each resource.
		/// </summary>
		public double EnergyLastUpdated { get; set; }
		public double StaminaLastUpdated { get; set; }
		public double SpiritLastUpdated { get; set; }
		public double RaidBossEnergyLastUpdated { get; set; }
		public double KohEnergyLastUpdated { get; set; }

		/// <summary>
		/// Each resource reads as the amount the server last sent plus what has regenerated since
		/// its LastUpdated time at the game's regen rate, never regenerating beyond the total (an
		/// amount already above the total, e.g. from a refill, is kept as is).
		/// </summary>
		public int Energy
		{
			get { return Regenerated(_energy, TotalEnergy, EnergyLastUpdated, StaticGameProp.EnergyRegenPerMinute); }
			set { _energy = value; }
		}

		public int Stamina
		{
			get { return Regenerated(_stamina, TotalStamina, StaminaLastUpdated, StaticGameProp.StaminaRegenPerMinute); }
			set { _stamina = value; }
		}

		public int Spirit
		{
			get { return Regenerated(_spirit, TotalSpirit, SpiritLastUpdated, StaticGameProp.SpiritRegenPerMinute); }
			set { _spirit = value; }
		}

		public int RaidBossEnergy
		{
			get { return Regenerated(_raidBossEnergy, TotalRaidbossEnergy, RaidBossEnergyLastUpdated, StaticGameProp.RaidBossEnergyRegenPerMinute); }
			set { _raidBossEnergy = value; }
		}

		public int KohEnergy
		{
			get { return Regenerated(_kohEnergy, TotalKohEnergy, KohEnergyLastUpdated, StaticGameProp.KohEnergyRegenPerMinute); }
			set { _kohEnergy = value; }
		}

		/// <summary>
		/// The name shown to others: "[TAG] Name" for a guild member with a tag, else the name.
		/// </summary>
		[JsonIgnore]
		public string DisplayPlayerName
		{
			get { return PlayerInfo.GetDisplayPlayerName(GuildTag, PlayerName); }
		}

		[JsonIgnore]
		public bool IsGuildMember
		{
			get { return !string.IsNullOrEmpty(GuildId); }
		}

		[JsonIgnore]
		public IStaticPlayerLevel StaticPlayerLevel
		{
			get { return StaticDataModel.Instance.GetWhere<IStaticPlayerLevel>(x => x.Level == Level, null).FirstOrDefault(); }
		}

		[JsonIgnore]
		public IStaticVipLevel StaticVipLevel
		{
			get { return StaticDataModel.Instance.GetWhere<IStaticVipLevel>(x => x.Level == VipLevel, null).FirstOrDefault(); }
		}

		/// <summary>
		/// VIP benefits apply only while the VIP mode end time lies in the future.
		/// </summary>
		public bool IsVip()
		{
			return VipModeEndTime > MmDateTime.Now.UnixTime;
		}

		/// <summary>
		/// The guild tag, or null outside a guild, for stamping on chat messages.
		/// </summary>
		public string GetGuildTag()
		{
			return IsGuildMember ? GuildTag : null;
		}

		private static int Regenerated(int amount, int total, double lastUpdated, double regenPerMinute)
		{
			if (amount >= total || regenPerMinute <= 0 || lastUpdated <= 0)
			{
				return amount;
			}
			double secondsPerPoint = 60.0 / regenPerMinute;
			double elapsed = MmDateTime.Now.SecondsSinceEpoch() - lastUpdated;
			if (elapsed <= 0)
			{
				return amount;
			}
			long gained = (long)Math.Floor(elapsed / secondsPerPoint);
			return (int)Math.Min(total, amount + gained);
		}
	}
}
