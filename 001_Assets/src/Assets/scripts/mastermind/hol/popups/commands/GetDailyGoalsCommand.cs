/*
 * Throttled trigger that starts the all-leaderboards server request at most once per
 * LeaderboardPingFrequencySeconds.
 */
using System;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.net;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.property;

namespace Assets.scripts.mastermind.hol.popups.commands
{
    internal class GetDailyGoalsCommand : Command
    {
        /// <summary>
        /// Static, so every instance shares one throttle. It starts a day back, so the first call
        /// fires unless the frequency is a day or more.
        /// </summary>
        private static DateTime _lastTime = DateTime.Now.AddDays (-1);

        public override void Execute ()
        {
            if ((DateTime.Now - _lastTime).TotalSeconds > StaticGameProp.LeaderboardPingFrequencySeconds)
            {
                _lastTime = DateTime.Now;
                new LeaderboardGetAllServerCommand (null, true).StartRequest();
            }
        }
    }
}
