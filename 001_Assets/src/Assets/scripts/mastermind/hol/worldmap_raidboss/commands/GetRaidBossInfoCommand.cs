/*
 * Throttles raid boss info requests. Execute sends a request only when more than 5 seconds have
 * passed since the last one sent, tracked in a static timestamp shared by all instances.
 */
using System;
using Assets.scripts.mastermind.hol.net;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.commands
{
    public class GetRaidBossInfoCommand : Command
    {
        public const double PING_FREQUENCY_SECONDS = 5;

        /// <summary>
        /// Starts one day back, so the first Execute always sends.
        /// </summary>
        public static DateTime _lastTime = DateTime.Now.AddDays(-1);

        public static bool RefreshWaitTimeElapsed()
        {
            return (DateTime.Now - _lastTime).TotalSeconds > PING_FREQUENCY_SECONDS;
        }

        public override void Execute()
        {
            if (RefreshWaitTimeElapsed())
            {
                _lastTime = DateTime.Now;

                // No callback is passed, so the reply is not handled by this command.
                new GuildDungeonRaidInfoServerCommand(null, true).StartRequest();
            }

        }
    }
}
