/*
 * Command bound to StartSignal in the guild context; its Execute body is empty.
 */
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.guild
{
    internal class GuildStartupCommand : Command
    {
        public override void Execute()
        {
        }
    }
}
