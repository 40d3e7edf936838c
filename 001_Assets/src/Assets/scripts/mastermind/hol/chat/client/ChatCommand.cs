/*
 * Parses chat slash commands into ChatCommand values: a whisper carries a recipient and text, and
 * a light command carries a six-character color. Parse picks the handler from the first
 * space-separated word. Anything unrecognized or malformed yields null.
 */
using System;
using System.Linq;

namespace Assets.scripts.mastermind.hol.chat.client
{
    public class ChatCommand
    {
        public ChatCommandType Type { get; set; }

        public string RecipientPlayerName { get; set; }

        public string Message { get; set; }

        public static ChatCommand Parse(string message)
        {
            // Splitting on single spaces means double spaces produce empty parts. For example, '/w
            // bob hi' gives an empty recipient, which ParseWhisper rejects.
            var parts = message.Split(' ');

            if (parts.Length < 2)
            {
                return null;
            }

            var command = parts[0];

            switch (command)
            {
                case "/w":
                case "/whisper":
                    return ParseWhisper(message);
                case "/l":
                case "/light":
                    return ParseLight(message);
                default:
                    return null;
            }
        }

        private static ChatCommand ParseLight(string lightMessage)
        {
            var parts = lightMessage.Split(' ');
            var lightHexColor = parts[1];
            // Only the length is checked, so any six characters pass. Any words after the color
            // are dropped.
            if (string.IsNullOrEmpty(lightHexColor) || lightHexColor.Length != 6)
            {
                return null;
            }

            return new ChatCommand
            {
                Type = ChatCommandType.Light,
                Message = lightHexColor
            };
        }

        private static ChatCommand ParseWhisper(string whisperMessage) // /w RecipientName blah blah blah
        {
            var parts = whisperMessage.Split(' ');
            if (parts.Length < 3)
            {
                return null;
            }

            var recipientPlayerName = parts[1];

            if (string.IsNullOrEmpty(recipientPlayerName) || recipientPlayerName.Length < 3)
            {
                return null;
            }

            // The recipient is compared case-sensitively with the name held by
            // RemoteDataModel.Instance.Player.
            if (recipientPlayerName == global::mastermind.hol.gamedata.models.RemoteDataModel.Instance.Player.PlayerName)
            {
                return null; //cannot whisper to self
            }

            // Rejoins every word after the recipient, so '/w bob see you' gives the message 'see
            // you'.
            var message = string.Join(" ", parts.Skip(2).ToArray());
            return new ChatCommand
            {
                Type = ChatCommandType.Whisper,
                RecipientPlayerName = recipientPlayerName,
                Message = message
            };
        }
    }
}
