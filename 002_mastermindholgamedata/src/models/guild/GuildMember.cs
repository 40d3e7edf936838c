using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.guild
{
	/// <summary>
	/// One member of the player's guild: who they are, their rank and the permissions it gives,
	/// and the guild restock currency they contributed.
	/// </summary>
	public class GuildMember : RemoteModel
	{
		/// <summary>
		/// The member's player id.
		/// </summary>
		public string MemberId { get; set; }

		public string MemberName { get; set; }

		public int MemberLevel { get; set; }

		public int MemberTrophies { get; set; }

		public int MemberLeagueId { get; set; }

		/// <summary>
		/// The static guild rank (1 is the leader).
		/// </summary>
		public int RankId { get; set; }

		public List<string> Permissions { get; set; }

		public long GuildRestockCurrency { get; set; }

		public DateTime TimeJoined { get; set; }

		[JsonIgnore]
		public string Id
		{
			get { return MemberId; }
		}

		[JsonIgnore]
		public override string MenuId
		{
			get { return MemberId; }
		}

		public string GetMemberName()
		{
			return MemberName;
		}

		/// <summary>
		/// The localization key of the member's rank name.
		/// </summary>
		public string GetRankName()
		{
			var rank = StaticDataModel.Instance.GetWhere<IStaticGuildRank>(x => x.Rank == RankId, null).FirstOrDefault();
			return rank != null ? rank.DisplayName : string.Empty;
		}

		public string GetJoinedDate()
		{
			return DateTimeFormatter.DisplayDate(new MmDateTime(TimeJoined));
		}

		/// <summary>
		/// Whether the member's rank allows an action such as "edit_motd".
		/// </summary>
		public bool HasPermission(string permission)
		{
			return Permissions != null && Permissions.Contains(permission);
		}
	}
}
