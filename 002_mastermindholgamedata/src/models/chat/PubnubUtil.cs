namespace mastermind.hol.gamedata.models.chat
{
	/// <summary>
	/// Names of the pubsub channels the player belongs on, worked out from the player's state:
	/// "world", "guild_{guild id}", "whisper_{player id}" and "koh_{event id}". A channel the
	/// player has no part in (no guild, no running event) has no name.
	/// </summary>
	public static class PubnubUtil
	{
		public static string ChannelNameForType(ChannelType channelType)
		{
			var model = RemoteDataModel.Instance;
			var player = model.Player;
			switch (channelType)
			{
				case ChannelType.World:
					return "world";
				case ChannelType.Guild:
					return player != null && !string.IsNullOrEmpty(player.GuildId) ? "guild_" + player.GuildId : null;
				case ChannelType.Whisper:
					return player != null && !string.IsNullOrEmpty(player.Id) ? "whisper_" + player.Id : null;
				case ChannelType.Koh:
					return model.KohCastles != null && !string.IsNullOrEmpty(model.KohCastles.Id) ? "koh_" + model.KohCastles.Id : null;
			}
			return null;
		}
	}
}
