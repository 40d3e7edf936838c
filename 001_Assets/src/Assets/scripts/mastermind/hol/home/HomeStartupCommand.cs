/*
 * The start command for the home context; its Execute does nothing.
 */
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.home
{
    internal class HomeStartupCommand : Command
    {
        public override void Execute()
        {
        }
    }
}
