/*
 * Refreshes the guild store from the server for players in a guild, at most once per five seconds
 * across all instances.
 */
using mastermind.hol.gamedata.models;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.net;
using System;

namespace Assets.scripts.mastermind.hol.store.commands
{
    class GetGuildStoreCommand : Command
    {
        /// <summary>
        /// The field is static and starts a day in the past, so the first call after launch sends a
        /// request.
        /// </summary>
        private static DateTime _lastTime = DateTime.Now.AddDays(-1);
        private const double PING_GUILD_STORE_FREQUENCY_SECONDS = 5;

        public override void Execute()
        {
            if (!string.IsNullOrEmpty(RemoteDataModel.Instance.Player.GuildId))
            {
                var span = DateTime.Now - _lastTime;
                // The comparison is strictly greater: calls at 0 s and 5 s send once, and a call
                // at 6 s sends again.
                if (span.TotalSeconds > PING_GUILD_STORE_FREQUENCY_SECONDS)
                {
                    Retain();
                    _lastTime = DateTime.Now;
                    new GuildGetGuildStoreServerCommand(null).StartRequest();
                }
            }
        }
    }
}
