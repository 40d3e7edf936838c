/*
 * Holds one pending join request as the server sends it: the requesting player's id, name, level,
 * trophies and league id, and the request's creation time.
 */
using System;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.guild
{
	/// <summary>
	/// A player asking to join the guild.
	/// </summary>
	public class GuildJoinRequester : RemoteModel
	{
		public string RequesterId { get; set; }

		public string RequesterName { get; set; }

		public int RequesterLevel { get; set; }

		public int RequesterTrophies { get; set; }

		public int RequesterLeagueId { get; set; }

		public DateTime TimeCreated { get; set; }
	}
}
