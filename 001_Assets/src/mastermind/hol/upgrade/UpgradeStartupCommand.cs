/*
 * Bound to StartSignal in UpgradeContext; its Execute does nothing, so starting the context
 * triggers no extra work.
 */
using strange.extensions.command.impl;
using mastermind.hol.main;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;

namespace mastermind.hol.upgrade
{
    class UpgradeStartupCommand : Command
    {
        public override void Execute()
        {
        }
    }
}
