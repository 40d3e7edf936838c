/*
 * Runs in-game chat through one shared instance that wraps the pub/sub client. Every send is
 * checked against the chat-enabled flag, the player-name signal, a per-channel rate limit and a
 * length check, and is then either posted as plain text or run as a parsed command. Incoming
 * messages come from the client's MessageReceived event. They are narrowed to ChatMessage,
 * recorded in a name-to-player cache and passed on to ChatMessageRecieved listeners. Fetched
 * history is deduplicated, stripped of blocked players and sorted newest first. Whispers look up
 * the recipient through the cache or a server request, then publish to the sender's whisper
 * channel and, after a short delay, to the recipient's.
 */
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

namespace Assets.scripts.mastermind.hol.chat {
    public class ChatManager : IChatManager {
        
        /// <summary>
        /// Created on the first read of Instance, so the constructor's client setup and event
        /// hookup happen at that moment.
        /// </summary>
        private static ChatManager _instance;
        
        /// <summary>
        /// Maps a typed player name to id, name and guild tag. Whisper reads it to skip the server
        /// lookup. Received messages only add names not yet present, while a successful lookup
        /// overwrites the entry.
        /// </summary>
        private Dictionary<string, PlayerInfo> _playerNameToPlayerInfo;
        /// <summary>
        /// Unix time of the last confirmed publish for each channel. A channel with no entry counts
        /// as 0, so its first message passes the rate limit whenever TimeCreated is a Unix time.
        /// </summary>
        private Dictionary<string, int> _timeLastPublishedMap;
        
        #region Public Methods
        
        public static IChatManager Instance {
            get {
                if (_instance == null) {
                    _instance = new ChatManager ();
                }
                
                return _instance;
            }
        }
        
        public event MessageReceivedHandler<ChatMessage> ChatMessageRecieved;
        
        #region Connection
        
        /// <summary>
        /// When chat is disabled, reports false without touching the client. The callback may be
        /// null on both paths, and success is logged only when the subscribe worked.
        /// </summary>
        public void Subscribe (string channelName, Action<bool> callback) {
            if (!StaticGameProp.ChatEnabled) {
                if (callback != null) {
                    callback (false);
                }
                return;
            }
            MMPubnubClient.Instance.Subscribe<ChatMessage> (channelName, (bool success) => {
                if (success) {
                    Logger.Log ("ChatManager: Subscribed to channel: {0}", channelName);
                }
                
                if (callback != null) {
                    callback (success);
                }
            });
        }
        
        /// <summary>
        /// Forwards straight to the client, without the chat-enabled check or the logging of the
        /// single-channel overload.
        /// </summary>
        public void Subscribe (List<string> channelNames, Action<bool> callback) {
            MMPubnubClient.Instance.Subscribe<ChatMessage> (channelNames, callback);
        }
        
        /// <summary>
        /// With no listeners attached nothing happens, so the name cache is filled from live
        /// messages only while someone listens.
        /// </summary>
        private void MessageReceived<T>(string channelName, List<T> messages) {
            if (ChatMessageRecieved != null) {
                // The exact type comparison drops subclasses of ChatMessage. If no ChatMessage
                // remains, the event is not raised.
                List<ChatMessage> chatMessages = messages.Where(x => x.GetType() == typeof(ChatMessage)).Cast<ChatMessage>().ToList();
                if (chatMessages.Count > 0) {
                    UpdatePlayerNameMap(chatMessages);
                    
                    ChatMessageRecieved(channelName, chatMessages);   
                }
            }
        }
        
        /// <summary>
        /// Order of checks: an empty channel or disabled chat fails at once. Next, the player-name
        /// signal is dispatched through the first framework context, and only when it succeeds is
        /// the sender name stamped and _Publish run.
        /// </summary>
        public void Publish(string channelName, ChatMessage chatMessage, Action<bool> callback, bool forceWhisper = false) {
            if (string.IsNullOrEmpty(channelName) || !StaticGameProp.ChatEnabled) {
                if (callback != null) {
                    callback (false);
                }
                
                return;
            }
            
            // If the first context is missing or is not a SignalContext, the publish fails without
            // sending anything.
            SignalContext context = strange.extensions.context.impl.Context.firstContext as SignalContext;
            if (context != null) {
                context.injectionBinder.GetInstance<CheckPlayerNameAndExecuteSignal>().Dispatch(new BaseContextAction((success) => {
                    if (success) {
                        // Replaces whatever sender name the caller set with the current player's
                        // name.
                        chatMessage.SenderPlayerName = RemoteDataModel.Instance.Player.PlayerName;
                        
                        _Publish(channelName, chatMessage, callback, forceWhisper);
                    }
                    else {
                        callback(false);
                    }
                }));
            }
            else {
                callback(false);
            }
        }
        
        public void MessagesForChannels(List<string> channelNames, Action<List<ChatMessage>> callback) {
            // History size per channel comes from ChatNumMessageHistoryPerChannel. Unlike
            // MessagesForChannel, this path does not feed the name cache.
            MMPubnubClient.Instance.MessagesForChannels<ChatMessage> (channelNames, StaticGameProp.ChatNumMessageHistoryPerChannel, (messages) => callback (SanitizeMessages (messages)));
        }
        
        /// <summary>
        /// Rate limit, traced: with ChatSecondsBetweenMessages 3, a last publish at 1000 and
        /// TimeCreated 1002, the difference 2 is below 3, so the callback gets false.
        /// </summary>
        private void _Publish(string channelName, ChatMessage chatMessage, Action<bool> callback, bool forceWhisper = false) {
            int timeLastPublished = _timeLastPublishedMap.ContainsKey(channelName) ? _timeLastPublishedMap[channelName] : 0;
            if ((chatMessage.TimeCreated - timeLastPublished) < StaticGameProp.ChatSecondsBetweenMessages) {
                callback(false);
                return;
            }
            
            // A null result means the text is plain chat rather than a command.
            ChatCommand chatCommand = ChatCommand.Parse(chatMessage.Message);
            
            if (chatCommand != null) {
                // Validation runs on the command's message text, not on the raw string that
                // includes the command prefix.
                if (!IsValidMessage(chatCommand.Message)) {
                    callback(false);
                    return;
                }
                
                switch (chatCommand.Type) {
                    case ChatCommandType.Whisper:
                        Whisper(chatCommand, callback);
                        break;
                    case ChatCommandType.Light:
                        new LightCommand(chatCommand.Message, callback).Execute();
                        break;
                }
            }
            else {
                // With forceWhisper set, only command text is accepted and plain text fails.
                if (forceWhisper) {
                    callback (false);
                    return;
                }
                
                if (!IsValidMessage(chatMessage.Message)) {
                    callback(false);
                    return;
                }
                
                Logger.Log ("ChatManager: Publishing to channel: {0}, message: {1}", channelName, chatMessage);
                
                MMPubnubClient.Instance.Publish<ChatMessage> (channelName, chatMessage, (success) => {
                    if (success) {
                        // The time is stored only on a confirmed publish and comes from the
                        // current clock, not from the message's TimeCreated.
                        _timeLastPublishedMap[channelName] = MmDateTime.Now.UnixTime;
                        
                        Logger.LogServer ("ChatManager: Published to channel: {0}, message: {1}", channelName, chatMessage);
                    }
                    
                    callback (success);
                });
            }
        }
        
        /// <summary>
        /// Disabled chat yields an empty list instead of a failure. The client's success flag is
        /// not passed on, and the messages are recorded in the name cache before they are
        /// sanitized.
        /// </summary>
        public void MessagesForChannel(string channelName, Action<List<ChatMessage>> callback) {
            if (!StaticGameProp.ChatEnabled) {
                if (callback != null) {
                    callback (new List<ChatMessage> ());
                }
                return;
            }
            MMPubnubClient.Instance.MessagesForChannel<ChatMessage> (channelName, StaticGameProp.ChatNumMessageHistoryPerChannel, (bool success, List<ChatMessage> messages) => {
                UpdatePlayerNameMap(messages);
                
                callback (SanitizeMessages (messages));
            });
        }
        
        public void UnsubscribeAll () {
            MMPubnubClient.Instance.UnsubscribeAll ();
        }
        
        public void Close() {
            // Subscriptions are dropped before the client itself is closed.
            UnsubscribeAll();
            
            MMPubnubClient.Instance.Close();  
        }
        #endregion
        
        #region Public
        public string WhisperCommandForPlayerName(string playerName) {
            // For "Bob" this gives "/w Bob ". The trailing space lets the message text follow
            // straight after.
            return string.Format ("/w {0} ", playerName);
        }
        
        public ChannelType ChannelTypeForMessage(ChatMessage chatMessage)
        {
            // Checked in order by substring: a channel name containing both "world" and the guild
            // id counts as World.
            if (chatMessage.Channel.Contains ("world")) {
                return ChannelType.World;
            }
            
            string guildId = RemoteDataModel.Instance.Player.GuildId;
            // A player with no guild never gets Guild, so guild-like channels fall through to
            // Whisper.
            if (!string.IsNullOrEmpty(guildId) && chatMessage.Channel.Contains(guildId)) {
                return ChannelType.Guild;
            }
            
            return ChannelType.Whisper;
        }
        
        private List<ChatMessage> SanitizeMessages(List<ChatMessage> messages) {
            // Duplicates with the same Id keep only their first occurrence in the incoming order.
            messages = messages.GroupBy (x => x.Id).Select(x => x.First()).ToList();
            
            PlayerChatBlockList blockList = RemoteDataModel.Instance.PlayerChatBlockList;
            if (blockList != null) {
                messages = messages.Where (message => {
                    // A message is dropped when either its sender or its recipient is on the block
                    // list.
                    List<string> blockedPlayerIds = blockList.BlockedPlayers.Select (blockedPlayer => blockedPlayer.BlockedPlayerId).ToList();
                    
                    return !blockedPlayerIds.Contains (message.SenderPlayerId) && !blockedPlayerIds.Contains (message.RecipientPlayerId);
                }).ToList();
            }
            
            // Sorted newest first by TimeCreated.
            return messages.OrderByDescending (x => x.TimeCreated).ToList ();
        }
        #endregion
        #endregion
        
        #region Constructor
        public ChatManager() {
            // The client is set up with publish, subscribe and secret keys from the build config,
            // plus the message mapping, before any other use.
            MMPubnubClient.Instance.Initialize (MMBuildConfig.ValueForKey(MMBuildConfig.PubnubPubkey), MMBuildConfig.ValueForKey(MMBuildConfig.PubnubSubkey), MMBuildConfig.ValueForKey(MMBuildConfig.PubnubSecretKey), new HolPubsubMessageMapping());
            
            _playerNameToPlayerInfo = new Dictionary<string, PlayerInfo> ();
            _timeLastPublishedMap = new Dictionary<string, int>();
            
            // Subscribed with IPubSubMessage as the type argument, so MessageReceived must filter
            // the list down to ChatMessage itself.
            MMPubnubClient.Instance.MessageReceived += this.MessageReceived<IPubSubMessage>;
        }
        #endregion
        
        #region Private Methods
        private bool IsValidMessage(string message) {
            if (string.IsNullOrEmpty(message)) {
                return false;
            }
            // Whitespace-only text is rejected, but the length limit below measures the untrimmed
            // text.
            if (message.Trim().Length == 0) {
                return false;
            }
            if (message.Length > StaticGameProp.ChatMaxMessageLength) {
                return false;
            }
            return true;
        }
        
        //Whisper
        private void Whisper(ChatCommand commandParams, Action<bool> callback) {
            // A cached name is whispered at once. Otherwise the id is fetched from the server by
            // name.
            if (_playerNameToPlayerInfo.ContainsKey(commandParams.RecipientPlayerName)) {
                PlayerInfo playerInfo = _playerNameToPlayerInfo[commandParams.RecipientPlayerName];
                string recipientPlayerId = playerInfo.Id;
                string recipientPlayerName = playerInfo.PlayerName;
                string recipientPlayerGuildTag = playerInfo.GuildTag;
                SendWhisper(recipientPlayerId, recipientPlayerName, recipientPlayerGuildTag, commandParams.Message, callback);
            }
            else {
                PlayerGetPlayerIdByNameServerCommand command = new PlayerGetPlayerIdByNameServerCommand (delegate(bool success, List<IRemoteModel> objects, global::mastermind.gamedata.models.common.FlashInfo info) {
                    PlayerInfo recipientPlayerInfo = null;
                    
                    if (success) {
                        foreach(IRemoteModel remoteModel in objects) {
                            if (remoteModel.GetType() == typeof(PlayerInfo)) {
                                // The first PlayerInfo in the response is used and any further
                                // results are ignored.
                                recipientPlayerInfo = (PlayerInfo)remoteModel;
                                
                                break;
                            }        
                        }
                    }
                    
                    if (recipientPlayerInfo != null && !string.IsNullOrEmpty(recipientPlayerInfo.Id)) {
                        // Cached under the name as typed, which can differ from the PlayerName the
                        // server returns.
                        _playerNameToPlayerInfo[commandParams.RecipientPlayerName] = recipientPlayerInfo;
                        
                        SendWhisper(recipientPlayerInfo.Id, recipientPlayerInfo.PlayerName, recipientPlayerInfo.GuildTag, commandParams.Message, callback);
                    }
                    else {
                        callback (false);   
                    }
                }, commandParams.RecipientPlayerName);
                command.StartRequest();
            }
        }
        
        private void SendWhisper(string recipientPlayerId, string recipientPlayerName, string recipientPlayerGuildTag, string message, Action<bool> callback) {
            // The recipient's channel is made by replacing the current player's id inside the
            // sender's channel name with the recipient's id, so this depends on that id appearing
            // in the name.
            string senderWhisperChannel = PubnubUtil.ChannelNameForType(ChannelType.Whisper);
            
            string recipientWhisperChannel = senderWhisperChannel.Replace(RemoteDataModel.Instance.Player.Id, recipientPlayerId);
            
            Player player = RemoteDataModel.Instance.Player;
            // The same message object goes to both channels, so its Channel field stays the
            // sender's channel on both publishes.
            ChatMessage cm = new ChatMessage(
                senderWhisperChannel,
                LocalizationModel.Instance.CultureInfo.Name,
                player.Id,
                player.PlayerName,
                player.GetGuildTag(),
                recipientPlayerId,
                recipientPlayerName,
                recipientPlayerGuildTag,
                message);
            
            // Captured by the callback below, so the final result combines the sender-side and
            // recipient-side outcomes.
            bool whisperSuccess = true;
            
            // The recipient copy is sent only after the sender copy succeeds. Each _Publish call
            // applies the rate limit to its own whisper channel.
            _Publish (senderWhisperChannel, cm, (bool success) => {
                whisperSuccess = whisperSuccess && success;
                
                if (success) {
                    ThreadHelper.Instance.StartCoroutine (PublishRecipient (recipientWhisperChannel, cm, (bool success2) => {
                        callback (whisperSuccess && success2);
                    }));
                }
                else {
                    callback (false);
                }
            }, false);
        }
        
        private IEnumerator PublishRecipient(string channel, ChatMessage message, Action<bool> callback) {
            //There's no way to guarantee a successful return when subscribing to a channel
            //so we wait a bit before publishing the recipient message
            yield return new WaitForSeconds (.1f);
            // Goes through _Publish again, so the recipient channel's rate limit and validation
            // also apply.
            _Publish (channel, message, callback);
        }
        
        /// <summary>
        /// The first entry seen for a name wins, and later messages never refresh it. Both the
        /// recipient and the sender of each message are recorded.
        /// </summary>
        private void UpdatePlayerNameMap(List<ChatMessage> messages) {
            if (messages == null) {
                return;
            }
            
            foreach (ChatMessage message in messages) {
                if (!string.IsNullOrEmpty (message.RecipientPlayerName) && !_playerNameToPlayerInfo.ContainsKey (message.RecipientPlayerName)) {
                    _playerNameToPlayerInfo [message.RecipientPlayerName] = new PlayerInfo {
                        Id = message.RecipientPlayerId,
                        PlayerName = message.RecipientPlayerName,
                        GuildTag = message.RecipientPlayerGuildTag
                    };
                }
                
                if (!string.IsNullOrEmpty (message.SenderPlayerName) && !_playerNameToPlayerInfo.ContainsKey (message.SenderPlayerName)) {
                    _playerNameToPlayerInfo [message.SenderPlayerName] = new PlayerInfo {
                        Id = message.SenderPlayerId,
                        PlayerName = message.SenderPlayerName,
                        GuildTag = message.SenderPlayerGuildTag
                    };
                }
            }
        }
        #endregion
    }
}
