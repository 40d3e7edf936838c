using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.build;
using Assets.scripts.mastermind.hol.chat.client;
using Assets.scripts.mastermind.hol.chat.commands;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.util;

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
