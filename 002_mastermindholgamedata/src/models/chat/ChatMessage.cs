using System;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.chat
{
	/// <summary>
	/// A chat line published to a world, guild or whisper channel. Whispers also name the
	/// recipient. Clients publish it with its own property names, ClientType included, so the
	/// history reader can map it back.
	/// </summary>
	public class ChatMessage : IPubSubMessage
	{
		public const string CLIENT_TYPE = "chat_message";

		public string Id { get; set; }

		public int TimeCreated { get; set; }

		public string ClientType { get; set; }

		public string Channel { get; set; }

		public string Locale { get; set; }

		public string SenderPlayerId { get; set; }

		public string SenderPlayerName { get; set; }

		public string SenderPlayerGuildTag { get; set; }

		public string RecipientPlayerId { get; set; }

		public string RecipientPlayerName { get; set; }

		public string RecipientPlayerGuildTag { get; set; }

		public string Message { get; set; }

		public ChatMessage()
		{
			ClientType = CLIENT_TYPE;
		}

		/// <summary>
		/// A new message to a world or guild channel, stamped with a fresh id and the current
		/// time.
		/// </summary>
		public ChatMessage(string channel, string locale, string senderPlayerId, string senderPlayerName, string senderPlayerGuildTag, string message)
			: this(channel, locale, senderPlayerId, senderPlayerName, senderPlayerGuildTag, null, null, null, message)
		{
		}

		/// <summary>
		/// A new whisper to the named recipient.
		/// </summary>
		public ChatMessage(string channel, string locale, string senderPlayerId, string senderPlayerName, string senderPlayerGuildTag,
			string recipientPlayerId, string recipientPlayerName, string recipientPlayerGuildTag, string message)
		{
			Id = Guid.NewGuid().ToString("N");
			TimeCreated = (int)MmDateTime.Now.UnixTime;
			ClientType = CLIENT_TYPE;
			Channel = channel;
			Locale = locale;
			SenderPlayerId = senderPlayerId;
			SenderPlayerName = senderPlayerName;
			SenderPlayerGuildTag = senderPlayerGuildTag;
			RecipientPlayerId = recipientPlayerId;
			RecipientPlayerName = recipientPlayerName;
			RecipientPlayerGuildTag = recipientPlayerGuildTag;
			Message = message;
		}
	}
}
