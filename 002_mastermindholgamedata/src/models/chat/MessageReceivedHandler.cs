using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.chat
{
	/// <summary>
	/// Receives the messages that arrived on a channel.
	/// </summary>
	public delegate void MessageReceivedHandler<T>(string channelName, List<T> messages);
}
