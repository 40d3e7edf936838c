/*
 * Renders one message row in a channel window and opens a player-info popup when the row is
 * tapped. Populate stores the message, styles the name label by channel type, and fills in the
 * name, relative time and message text. The tap handler works only from the stored message, so
 * Populate must run before any tap.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.util;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using UnityEngine;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups.playerinfo;

namespace Assets.scripts.mastermind.hol.chat.view
{
    public class ChatMessageCellView : MonoBehaviour
    {
        public const string Prefab = "scenes/chat/ChatMessageCellView";

        [SerializeField]
        public UILabel PlayerNameLabel;

        [SerializeField]
        public UILabel TimeCreatedLabel;

        [SerializeField]
        public UILabel MessageLabel;

        [SerializeField]
        public UIButton CellButton;


        private ChatMessage _message;


        protected void OnEnable()
        {
            EventDelegate.Add(CellButton.onClick, OnCellTapped);
        }

        protected void OnDisable()
        {
            EventDelegate.Remove(CellButton.onClick, OnCellTapped);
        }

        public void Populate(ChannelType channelType, ChatMessage message)
        {
            _message = message;

            var mmStyle = PlayerNameLabel.GetComponent<MMStyledComponent>();
            mmStyle.LabelStyle = HolLabelStyle.StyleForChannelType(channelType);
            // Turning encoding off keeps characters in player names from being read as NGUI color
            // or style codes.
            PlayerNameLabel.supportEncoding = false;

			Player player = RemoteDataModel.Instance.Player;
            if (channelType == ChannelType.Whisper)
            {
                // For whispers the label names the other party: "to" the recipient when the local
                // player sent the message, otherwise "from" the sender, each with the guild tag
                // where one is given.
                if (player.Id == message.SenderPlayerId)
                {
                    PlayerNameLabel.SetKey("CHAT_TO", PlayerInfo.GetDisplayPlayerName(message.RecipientPlayerGuildTag, message.RecipientPlayerName));
                }
                else
                {
                    PlayerNameLabel.SetKey("CHAT_FROM", PlayerInfo.GetDisplayPlayerName(message.SenderPlayerGuildTag, message.SenderPlayerName));
                }
            }
            else
            {
                PlayerNameLabel.text = PlayerInfo.GetDisplayPlayerName(message.SenderPlayerGuildTag, message.SenderPlayerName);
            }

            // The creation time is wrapped and shown relative to now rather than as a clock time.
            TimeCreatedLabel.text = DateTimeFormatter.TimeAgo(new MmDateTime(message.TimeCreated));
            MessageLabel.text = message.Message;
        }

        private void OnCellTapped()
        {
            var player = RemoteDataModel.Instance.Player;
            // A message with a recipient id opens the other party's info. Example: with local id
            // A, a message from B to A shows B, and a message from A to C shows C.
            if (!string.IsNullOrEmpty(_message.RecipientPlayerId))
            {
                if(_message.RecipientPlayerId == player.Id)
                {
                    PlayerInfoPopupView playerInfoPopupView = PopupManager.Instance.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo, false);
                    playerInfoPopupView.Populate(_message.SenderPlayerName, _message.SenderPlayerId, PlayerInfoPopupView.ViewState.Items);
                }
                else
                {
                    PlayerInfoPopupView playerInfoPopupView = PopupManager.Instance.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo, false);
                    playerInfoPopupView.Populate(_message.RecipientPlayerName, _message.RecipientPlayerId, PlayerInfoPopupView.ViewState.Items);
                }
            }
            else if (!string.IsNullOrEmpty(_message.SenderPlayerId))
            {
                PlayerInfoPopupView playerInfoPopupView = PopupManager.Instance.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo, false);
                playerInfoPopupView.Populate(_message.SenderPlayerName, _message.SenderPlayerId, PlayerInfoPopupView.ViewState.Items);
            }
        }
    }
}
