/*
 * Fills one preview row from a message. The channel type comes from the chat manager and picks
 * both the name label's style and its wording. For whispers, the label reads "to" plus the
 * recipient's name when the local player sent the message, and "from" plus the sender's display
 * name otherwise. Other channels show the sender's display name, and encoding is turned off so
 * names are shown as typed.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.util;

using Assets.scripts.mastermind.UI;

using UnityEngine;

namespace Assets.scripts.mastermind.hol.chat.view
{
    public class ChatPreviewCellView : MonoBehaviour
    {
        [SerializeField]
        public UILabel PlayerNameLabel;

        [SerializeField]
        public UILabel MessageLabel;

        public void Populate(ChatMessage message)
        {
            ChannelType channelType = ChatManager.Instance.ChannelTypeForMessage(message);

            var mmStyle = PlayerNameLabel.GetComponent<MMStyledComponent>();
            mmStyle.LabelStyle = HolLabelStyle.StyleForChannelType(channelType);
            PlayerNameLabel.supportEncoding = false;

            Player player = RemoteDataModel.Instance.Player;
            if (channelType == ChannelType.Whisper)
            {
                if (player.Id == message.SenderPlayerId)
                {
                    // The recipient's name is passed as is here, without the guild-tag formatting
                    // used for senders.
                    PlayerNameLabel.SetKey("CHAT_TO", message.RecipientPlayerName);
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
            MessageLabel.text = message.Message;
        }
    }
}
