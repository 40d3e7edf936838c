namespace mastermind.hol.gamedata.models.chat
{
	/// <summary>
	/// The pubsub channels the client uses: world chat, the guild's chat, the player's whisper
	/// inbox and the running king-of-the-hill event's castle updates.
	/// </summary>
	public enum ChannelType
	{
		World,
		Guild,
		Whisper,
		Koh,
	}
}
