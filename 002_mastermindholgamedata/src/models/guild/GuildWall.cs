using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.guild
{
	/// <summary>
	/// The guild wall, newest post first, as one server result object.
	/// </summary>
	public class GuildWall : RemoteModel
	{
		public List<GuildWallPost> WallPosts { get; set; }

		public GuildWall()
		{
			WallPosts = new List<GuildWallPost>();
		}
	}
}
