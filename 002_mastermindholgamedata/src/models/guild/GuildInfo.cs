/*
 * Holds a guild's listing as plain settable properties for Newtonsoft.Json, plus two computed
 * display strings. DisplayName and DisplayLeaderName call PlayerInfo.GetDisplayPlayerName with the
 * guild tag and a name on every read, and JsonIgnore keeps both out of serialized JSON.
 */
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.guild
{
	/// <summary>
	/// The public summary of a guild, as listed when looking for one to join.
	/// </summary>
	public class GuildInfo : RemoteModel
	{
		public string Id { get; set; }

		public string GuildName { get; set; }

		public string GuildTag { get; set; }

		public string LeaderName { get; set; }

		public string LeaderGuildTag { get; set; }

		public int Level { get; set; }

		public int MemberCount { get; set; }

		public int Trophies { get; set; }

		public string RecruitmentMsg { get; set; }

		public bool Autojoin { get; set; }

		[JsonIgnore]
		public string DisplayName
		{
			get { return player.PlayerInfo.GetDisplayPlayerName(GuildTag, GuildName); }
		}

		[JsonIgnore]
		public string DisplayLeaderName
		{
			get { return player.PlayerInfo.GetDisplayPlayerName(GuildTag, LeaderName); }
		}
	}
}
