/*
 * Names the two kinds of chat command: Light and Whisper.
 */
namespace Assets.scripts.mastermind.hol.chat.client
{
    public enum ChatCommandType
    {
        Light,
        Whisper
    }
}
