using System;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.guild
{
	/// <summary>
	/// One message on the guild wall.
	/// </summary>
	public class GuildWallPost : RemoteModel
	{
		public int UniqueId { get; set; }

		public string PosterId { get; set; }

		public string PosterName { get; set; }

		public string Post { get; set; }

		public DateTime TimeCreated { get; set; }

		/// <summary>
		/// A post by the player shown at once, before the server's copy of the wall arrives.
		/// </summary>
		public static GuildWallPost LocalPost(string post)
		{
			var player = RemoteDataModel.Instance.Player;
			return new GuildWallPost
			{
				PosterId = player != null ? player.Id : null,
				PosterName = player != null ? player.PlayerName : null,
				Post = post,
				TimeCreated = DateTime.UtcNow,
			};
		}
	}
}
