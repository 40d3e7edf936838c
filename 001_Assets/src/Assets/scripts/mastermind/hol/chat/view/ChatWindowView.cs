/*
 * A chat pane for one channel type chosen in the inspector. It resolves the channel name,
 * subscribes through the chat manager, lets the player post, and lists messages in a wrap view.
 * When no channel name exists for the type, an error label replaces the chat container and nothing
 * is subscribed. Each refresh fetches messages for this channel and the whisper channel, clears
 * the cells, marks the matching unread notification as seen, and rebuilds the wrap view in a
 * coroutine once its scroll panel exists. The post button stays disabled while a subscribe or
 * publish is in flight.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI.wraptest;

using mastermind.gamedata.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.util;
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

namespace Assets.scripts.mastermind.hol.chat.view
{
    public class ChatWindowView : MonoBehaviour, IMMWrapViewProvider
    {
        [SerializeField]
        public UIInput ChatInput;

        [SerializeField]
        public UIButton PostButton;

        [SerializeField]
        public GameObject ChatContainer;

        [SerializeField]
        public UILabel ErrorLabel;

        [SerializeField]
        public MMWrapView WrapView;

        [SerializeField]
        public UIScrollView ScrollView;

        /// <summary>
        /// Set per instance in the inspector. It decides the channel name, which notification a
        /// refresh marks as seen, the empty-whisper hint, and the last argument passed to Publish.
        /// </summary>
        [SerializeField]
        public ChannelType ChannelType;

        private string _channelName;

        private List<ChatMessage> _messages;

        /// <summary>
        /// Only guild and whisper have unread badges; other types return null, and the refresh then
        /// skips marking anything as seen.
        /// </summary>
        private IInAppNotificationRemote NotificationForChannelType(ChannelType type)
        {
            switch (type)
            {
                case ChannelType.Guild:
                    return InAppNotificationManager.ChatNewGuildMessages;
                case ChannelType.Whisper:
                    return InAppNotificationManager.ChatNewWhisperMessages;
                default:
                    return null;
            }
        }

        protected void OnEnable()
        {
            ChatInput.characterLimit = StaticGameProp.ChatMaxMessageLength;
            _channelName = PubnubUtil.ChannelNameForType(ChannelType);

            // An empty channel name means this pane cannot chat. Guild panes show a join-guild
            // message, other types a generic join error, and the early return skips hooking the
            // message event and post handler.
            if (string.IsNullOrEmpty(_channelName))
            {
                ErrorLabel.gameObject.SetActive(true);
                ChatContainer.SetActive(false);
                if (ChannelType == ChannelType.Guild)
                {
                    ErrorLabel.text = LocalizationModel.Instance.Get("CHAT_JOINGUILD");
                }
                else
                {
                    ErrorLabel.text = LocalizationModel.Instance.Get("CHAT_JOINERROR");
                }
                return;
            }
            ErrorLabel.gameObject.SetActive(false);
            ChatContainer.SetActive(true);

            ChatManager.Instance.ChatMessageRecieved += ChatMessageRecieved;
            EventDelegate.Add(PostButton.onClick, OnPostTapped);
            // The button is disabled until the subscribe callback runs. The success flag is not
            // checked, so the button is enabled again whatever the result, but only while the pane
            // is still active.
            PostButton.enabled = false;
            ChatManager.Instance.Subscribe(_channelName, (success) =>
            {
                if (isActiveAndEnabled)
                {
                    PostButton.enabled = true;
                    RefreshChatView();
                }
            });
        }
        
        protected void OnDisable()
        {
            ChatManager.Instance.ChatMessageRecieved -= ChatMessageRecieved;
            EventDelegate.Remove(PostButton.onClick, OnPostTapped);
        }

        private void ChatMessageRecieved(string channelName, List<ChatMessage> messages)
        {
            RefreshChatView();
        }

        private void OnPostTapped()
        {
            Player player = RemoteDataModel.Instance.Player;

            ChatMessage message = new ChatMessage ( _channelName,
                                                    LocalizationModel.Instance.CultureInfo.Name,
                                                    player.Id,
                                                    player.PlayerName,
                                                    player.GetGuildTag(),
                                                    ChatInput.value );

            // Disabling the button while the publish is pending prevents double sends. The
            // callback re-enables it whether or not the post succeeded, provided the pane is still
            // active.
            PostButton.enabled = false;

            // The final argument is true only in the whisper pane. On success the input is
            // cleared, the list refreshed, and the panel's clip offset reset to zero.
            ChatManager.Instance.Publish ( _channelName, message, (success) =>
            {
                if ( isActiveAndEnabled )
                {
                    if ( success )
                    {
                        ChatInput.value = string.Empty;
                        RefreshChatView ();
                        ScrollView.panel.clipOffset = Vector2.zero;
                    }

                    PostButton.enabled = true;
                }

            }, ( ChannelType == ChannelType.Whisper ) );
        }

        private void RefreshChatView()
        {
            // Whisper messages are always requested alongside this pane's own channel, so each
            // pane's list mixes in whispers.
            ChatManager.Instance.MessagesForChannels(new List<string>() { _channelName, PubnubUtil.ChannelNameForType(ChannelType.Whisper) }, (messages) =>
            {
                _messages = messages;
                WidgetUtil.ClearChildren( ScrollView.gameObject );
                var notification = NotificationForChannelType(ChannelType);
                if (notification != null)
                {
                    notification.MarkAsSeen();
                }
                // An empty whisper pane shows a hint in the error label instead of a blank list.
                if (ChannelType == ChannelType.Whisper && _messages.Count == 0)
                {
                    ErrorLabel.gameObject.SetActive(true);
                    ErrorLabel.text = LocalizationModel.Instance.Get("CHAT_WHISPER_INFO");
                }
                else
                {
                    ErrorLabel.gameObject.SetActive(false);
                }
                ThreadHelper.Instance.StartCoroutine(InitWrapView());
            });
        }

        private IEnumerator InitWrapView()
        {
            // Initialize waits frame by frame until the wrap view's scroll view and panel exist,
            // and SnapTo to the first row runs one frame after Initialize.
            while (WrapView.ScrollView == null || WrapView.ScrollView.panel == null)
            {
                yield return null;
            }
            WrapView.Initialize(this, 2);
            yield return null;
            WrapView.SnapTo(new MMWrapViewIndex(0, 0));
        }

        public int Total
        {
            get
            {
                return _messages.Count;
            }
        }

        public void CellForIndex ( GameObject cell, MMWrapViewIndex index, IMMWrapViewLayout layout )
        {
            ChatMessageCellView chatMessageCell = cell.GetComponent<ChatMessageCellView>();
            int dataIndex = layout.GetDataIndex ( index, _messages.Count );
            ChatMessage message = _messages[ dataIndex ];
            // The channel type is looked up per message because the list mixes this channel with
            // whispers, so each row is styled and worded by its own channel.
            ChannelType channelType = ChatManager.Instance.ChannelTypeForMessage(message);
            chatMessageCell.Populate(channelType, _messages[dataIndex]);
        }
    }
}
