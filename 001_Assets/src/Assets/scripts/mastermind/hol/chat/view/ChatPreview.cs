/*
 * A compact chat preview that subscribes to the world, guild and whisper channels and shows up to
 * two recent messages in a wrap view. On enable, and on every received-message event, it asks the
 * chat manager for messages across those channels. It keeps the previously shown message plus the
 * newest one when the two differ, so the wrap view can scroll from the older row to the newer.
 * Tapping the chat button opens the chat popup on the guild or whisper tab when the last shown
 * message belongs to that channel, and on the default tab otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.notifications;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI.wraptest;

using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.util;

using UnityEngine;

namespace Assets.scripts.mastermind.hol.chat.view
{
    public class ChatPreview : MonoBehaviour, IMMWrapViewProvider
    {
        [SerializeField]
        public GameObject ChatPreviewCellViewPrefab;

        [SerializeField]
        public InAppNotificationView ChatNotification;

        [SerializeField]
        public UIScrollView ScrollView;

        [SerializeField]
        public MMWrapView WrapView;

        [SerializeField]
        public UIButton ChatButton;

        /// <summary>
        /// Messages currently shown, older first; holds zero, one or two entries and is replaced
        /// rather than appended to on each refresh.
        /// </summary>
        private List<ChatMessage> _messages;

        protected void OnEnable()
        {
            ChatManager.Instance.Subscribe(ChannelNames(), null);
            _messages = new List<ChatMessage>();
            EventDelegate.Add(ChatButton.onClick, OnChatTapped);
            ChatManager.Instance.ChatMessageRecieved += ChatMessageRecieved;
            ChatNotification.RegisterInAppNotification(InAppNotificationManager.ChatMessages);
            // Called directly with nulls to fill the preview once without waiting for a new
            // message; the handler ignores its arguments.
            ChatMessageRecieved(null, null);
        }

        protected void OnDisable()
        {
            EventDelegate.Remove(ChatButton.onClick, OnChatTapped);
            ChatManager.Instance.ChatMessageRecieved -= ChatMessageRecieved;
            ChatNotification.UnRegisterInAppNotification();
        }
        
        private void ChatMessageRecieved(string channelName, List<ChatMessage> messages)
        {
            RefreshMessages();
        }

        private void RefreshMessages()
        {
            ChatManager.Instance.MessagesForChannels(ChannelNames(), (messages) =>
            {
                // The fetch callback can arrive after the preview has been disabled; returning
                // here keeps it from rebuilding hidden widgets.
                if (!isActiveAndEnabled)
                {
                    return;
                }

                WidgetUtil.ClearChildren( ScrollView.gameObject );
                ScrollView.ResetPosition();

                ChatMessage latestMessage = null;
                if (messages.Count > 0)
                {
                    // The first entry returned for the channels is taken as the latest message.
                    latestMessage = messages.First();
                }

                if(latestMessage != null)
                {
                    // Example: with [M1] shown, a latest M2 gives [M1, M2]; a later M3 gives [M2,
                    // M3]. If the latest is still M2, the list is left as it is. An empty result
                    // clears the list.
                    if(_messages != null && _messages.Count > 0)
                    {
                        //compare to most recent displayed message, add to the end if different
                        if(_messages.Last().Id != latestMessage.Id)
                        {
                            _messages = new List<ChatMessage>{_messages.Last(), latestMessage};
                        }
                    }
                    else
                    {
                        _messages = new List<ChatMessage>{latestMessage};
                    }
                }
                else
                {
                    _messages = new List<ChatMessage>();
                }

                // The wrap view is re-initialized on every refresh with this object as provider,
                // so it reads Total and CellForIndex from the new list.
                WrapView.Initialize ( this, 2 );

                if (_messages.Count > 1)
				{
                    //to allow scrolling, we need content to fill view
                    //two rows will keep us at risk of not filling view, but shouldn't teach users
                    //they can't scroll in chat
					WrapView.SnapTo ( new MMWrapViewIndex ( 0, 0 ) );
					WrapView.ScrollTo ( new MMWrapViewIndex ( 0, 1 ) );
				}
            });
        }

        private List<String> ChannelNames()
        {
            return new List<string> {PubnubUtil.ChannelNameForType(ChannelType.World), PubnubUtil.ChannelNameForType(ChannelType.Guild), PubnubUtil.ChannelNameForType(ChannelType.Whisper)};
        }

        private void OnChatTapped()
        {
            if (_messages.Count > 0)
            {
                var latestMessage = _messages.Last();
                var latestType = ChatManager.Instance.ChannelTypeForMessage(latestMessage);
                if (latestType == ChannelType.Guild)
                {
                    PopupManager.Instance.LoadPopup<ChatPopupView>(Popups.ChatPopupView).ShowGuild();
                    return;
                }

                if (latestType == ChannelType.Whisper)
                {
                    // For a whisper, the other party is the sender when the local player received
                    // it and the recipient otherwise. An empty name falls through to opening the
                    // popup on its default tab.
                    string playerName = (latestMessage.RecipientPlayerId == RemoteDataModel.Instance.Player.Id) ? latestMessage.SenderPlayerName : latestMessage.RecipientPlayerName;
                    if (!string.IsNullOrEmpty(playerName))
                    {
                        PopupManager.Instance.LoadPopup<ChatPopupView>(Popups.ChatPopupView).ShowWhisperWithPlayerName(playerName);
                        return;
                    }
                }

            }
            PopupManager.Instance.LoadPopup<ChatPopupView>(Popups.ChatPopupView);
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
            // The layout maps the wrap-view index to a position in _messages before the row is
            // filled.
            int dataIndex = layout.GetDataIndex(index, _messages.Count);
            cell.GetComponent<ChatPreviewCellView>().Populate(_messages[dataIndex]);
        }
    }
}
