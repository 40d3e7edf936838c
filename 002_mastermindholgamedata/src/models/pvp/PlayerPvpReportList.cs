using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.pvp
{
	/// <summary>
	/// The player's recent PvP reports, as one server result object; the static look-ups read
	/// the list RemoteDataModel holds.
	/// </summary>
	public class PlayerPvpReportList : RemoteModel
	{
		public List<PlayerPvpReport> Reports { get; set; }

		public static IEnumerable<PlayerPvpReport> GetReports(Func<PlayerPvpReport, bool> filter)
		{
			var list = RemoteDataModel.Instance.PlayerPvpReportList;
			if (list == null || list.Reports == null)
			{
				return Enumerable.Empty<PlayerPvpReport>();
			}
			return list.Reports.Where(filter);
		}

		public static IEnumerable<PlayerPvpReport> GetReports(PvpMatchType matchType)
		{
			return GetReports(x => x.MatchType == matchType);
		}
	}
}
