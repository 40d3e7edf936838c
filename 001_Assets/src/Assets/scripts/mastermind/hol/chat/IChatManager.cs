/*
 * Declares chat over named channels: subscribing to one or several, publishing with a success
 * callback, fetching messages for channels, and a received-message event. Whispers use a command
 * string built from a player name.
 */
using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.chat;

namespace Assets.scripts.mastermind.hol.chat
{
	public interface IChatManager
	{
		ChannelType ChannelTypeForMessage(ChatMessage chatMessage);
		event MessageReceivedHandler<ChatMessage>ChatMessageRecieved;
		void MessagesForChannels(List<string>channelNames, Action<List<ChatMessage>>callback);
		void Publish(string channelName, ChatMessage chatMessage, Action<bool>callback, bool forceWhisper = false);
		void Subscribe(string channelName, Action<bool>callback);
		void Subscribe(List<string>channelNames, Action<bool>callback);
		void UnsubscribeAll();
		string WhisperCommandForPlayerName(string playerName);
	}
}
