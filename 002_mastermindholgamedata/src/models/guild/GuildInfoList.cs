using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.guild
{
	/// <summary>
	/// Guilds offered to a player looking for one, as one server result object.
	/// </summary>
	public class GuildInfoList : RemoteModel
	{
		public List<GuildInfo> GuildInfos { get; set; }
	}
}
