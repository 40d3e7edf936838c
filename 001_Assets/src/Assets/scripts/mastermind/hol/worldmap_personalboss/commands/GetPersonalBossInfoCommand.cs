/*
 * Sends a personal-boss info request to the server only when more than five seconds have passed
 * since the last request was sent.
 */
using Assets.scripts.mastermind.hol.net;
using global::mastermind.hol.util;
using strange.extensions.command.impl;
using System;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.commands
{
    public class GetPersonalBossInfoCommand : Command
    {
        /// <summary>
        /// Shared by every instance; starting a day in the past lets the first call through.
        /// </summary>
        public const double PING_FREQUENCY_SECONDS = 5; public static DateTime _lastTime = DateTime.Now.AddDays(-1);

        public static bool RefreshWaitTimeElapsed()
        {
            return (DateTime.Now - _lastTime).TotalSeconds > PING_FREQUENCY_SECONDS;
        }

        public override void Execute()
        {
            if (RefreshWaitTimeElapsed())
            {
                // Skipped calls leave the timestamp unchanged, so calls at 0, 3 and 6 seconds send
                // requests at 0 and 6.
                _lastTime = DateTime.Now;
                new DungeonPersonalRaidInfoServerCommand(null).StartRequest();
            }
        }
    }
}
