using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.gamedata.models.castles
{
	/// <summary>
	/// The castles of the running king-of-the-hill event and the guild's ranking in it, as one
	/// server result object. Id is the event's name.
	/// </summary>
	public class KohCastleList : RemoteModel
	{
		public string Id { get; set; }

		public string WorldName { get; set; }

		public List<KohCastle> Castles { get; set; }

		public List<KohGuildRanking> GuildRankings { get; set; }
	}
}
