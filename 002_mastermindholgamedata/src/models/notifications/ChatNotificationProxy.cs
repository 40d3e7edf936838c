using System.Collections.Generic;
using Assets.scripts.mastermind.hol.chat;
using mastermind.hol.gamedata.models.chat;

namespace mastermind.hol.gamedata.models.notifications
{
	/// <summary>
	/// Collects the chat messages that arrive while the game runs, by channel type, so the chat
	/// badges can count the ones newer than the player last looked. Messages the player sent
	/// are not counted.
	/// </summary>
	public class ChatNotificationProxy
	{
		private const int MaxMessagesPerChannelType = 100;

		public static readonly ChatNotificationProxy Instance = new ChatNotificationProxy();

		private readonly Dictionary<ChannelType, List<ChatMessage>> _messages = new Dictionary<ChannelType, List<ChatMessage>>();
		private IChatManager _chatManager;

		public void Initialize(IChatManager chatManager)
		{
			if (_chatManager != null)
			{
				_chatManager.ChatMessageRecieved -= OnChatMessageReceived;
			}
			_chatManager = chatManager;
			if (_chatManager != null)
			{
				_chatManager.ChatMessageRecieved += OnChatMessageReceived;
			}
		}

		public List<ChatMessage> Messages(ChannelType channelType)
		{
			List<ChatMessage> messages;
			return _messages.TryGetValue(channelType, out messages) ? messages : new List<ChatMessage>();
		}

		private void OnChatMessageReceived(string channelName, List<ChatMessage> messages)
		{
			var player = RemoteDataModel.Instance.Player;
			foreach (var message in messages)
			{
				if (player != null && message.SenderPlayerId == player.Id)
				{
					continue;
				}
				var channelType = _chatManager.ChannelTypeForMessage(message);
				List<ChatMessage> list;
				if (!_messages.TryGetValue(channelType, out list))
				{
					list = new List<ChatMessage>();
					_messages[channelType] = list;
				}
				if (!list.Exists(x => x.Id == message.Id))
				{
					list.Add(message);
					if (list.Count > MaxMessagesPerChannelType)
					{
						list.RemoveAt(0);
					}
				}
			}
		}
	}
}
