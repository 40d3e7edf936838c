/*
 * Runs when the fight context's start signal fires; it does nothing.
 */
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.fight.commands
{
    public class FightStartupCommand : Command
    {
        public override void Execute()
        {
        }
    }
}
