/*
 * Throttles a request for all leaderboards to at most one per configured ping interval.
 */
using System;
using Assets.scripts.mastermind.hol.net;
using mastermind.hol.gamedata.models.property;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.events.commands
{
    internal class GetLeaderboardInfoCommand : Command
    {
        /// <summary>
        /// The field is static and seeded a day in the past, so the first run sends a request
        /// whenever the interval is under a day.
        /// </summary>
        private static DateTime _lastTime = DateTime.Now.AddDays(-1);
        public override void Execute()
        {
            if ((DateTime.Now - _lastTime).TotalSeconds > StaticGameProp.LeaderboardPingFrequencySeconds)
            {
                _lastTime = DateTime.Now;
                new LeaderboardGetAllServerCommand(null, false).StartRequest();
            }
        }
    }
}
