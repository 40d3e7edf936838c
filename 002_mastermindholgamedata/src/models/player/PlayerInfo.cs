using System;
using System.Collections.Generic;
using Assets.Plugins.mastermind.gamedata.models.guild;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.player
{
	/// <summary>
	/// What the game shows about any player (including others): name, guild, level, league,
	/// heroes with their equipment and active enchants.
	/// </summary>
	public class PlayerInfo : RemoteModel
	{
		public string Id { get; set; }

		public string PlayerName { get; set; }

		public string GuildId { get; set; }

		public string GuildName { get; set; }

		public string GuildTag { get; set; }

		public int Level { get; set; }

		public int Trophies { get; set; }

		public int StaticLeagueId { get; set; }

		public DateTime LastLoginTime { get; set; }

		public List<PlayerHero> Heroes { get; set; }

		public List<PlayerEquipment> Equipment { get; set; }

		public List<PlayerItem> Enchants { get; set; }

		public List<GuildItemRank> GuildItemRanks { get; set; }

		[JsonIgnore]
		public string DisplayPlayerName
		{
			get { return GetDisplayPlayerName(GuildTag, PlayerName); }
		}

		[JsonIgnore]
		public string DisplayGuildName
		{
			get { return string.IsNullOrEmpty(GuildName) ? null : GuildName; }
		}

		/// <summary>
		/// "[TAG] Name" when a guild tag is given, else the plain name.
		/// </summary>
		public static string GetDisplayPlayerName(string guildTag, string playerName)
		{
			if (string.IsNullOrEmpty(guildTag))
			{
				return playerName;
			}
			return string.Format("[{0}] {1}", guildTag, playerName);
		}
	}
}
