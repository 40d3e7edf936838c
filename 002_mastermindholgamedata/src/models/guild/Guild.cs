using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.localization;

namespace mastermind.hol.gamedata.models.guild
{
	/// <summary>
	/// The player's guild as the server sends it: name and tag, members, pending join requests
	/// and the message of the day.
	/// </summary>
	public class Guild : RemoteModel
	{
		/// <summary>
		/// The member permission (as in GuildMember.Permissions) to change the auto-join setting,
		/// the tag and the recruitment message.
		/// </summary>
		public const string GuildPermissionChangeGuildSettings = "change_guild_settings";

		public string Id { get; set; }

		public string GuildName { get; set; }

		public string GuildTag { get; set; }

		public bool Autojoin { get; set; }

		public string Motd { get; set; }

		/// <summary>
		/// The text shown to players looking for a guild.
		/// </summary>
		public string RecruitmentMsg { get; set; }

		public List<GuildMember> Members { get; set; }

		public List<GuildJoinRequester> JoinRequests { get; set; }

		/// <summary>
		/// The message of the day; when none is set, members who may edit it see a hint to
		/// write one and the others see nothing.
		/// </summary>
		public string GetMotd(bool canEdit)
		{
			if (!string.IsNullOrEmpty(Motd))
			{
				return Motd;
			}
			return canEdit ? LocalizationModel.Instance.Get("GUILD_MOTD_EMPTY") : string.Empty;
		}
	}
}
