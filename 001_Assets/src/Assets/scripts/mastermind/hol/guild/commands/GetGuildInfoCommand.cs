/*
 * Throttles guild data requests. A request goes out only if more than five seconds have passed
 * since the last one or the player's membership has changed since then. Members get a guild info
 * request and non-members a join-list request, both without a callback.
 */
using Assets.scripts.mastermind.hol.net;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.net;
using mastermind.gamedata.models.common;
using strange.extensions.command.impl;
using System;

namespace Assets.scripts.mastermind.hol.guild.commands
{
    internal class GetGuildInfoCommand : Command
    {
        private const double PING_FREQUENCY_SECONDS = 5;
        /// <summary>
        /// Static, so the throttle is shared by every instance; starting one day back means the
        /// first run always sends.
        /// </summary>
        private static DateTime _lastTime = DateTime.Now.AddDays(-1);
        private static bool _lastPlayerIsGuildMemberState = false;
        public override void Execute()
        {
            var playerIsGuildMemberState = RemoteDataModel.Instance.Player.IsGuildMember;
            // Example: three seconds after a send with unchanged membership, nothing is sent; at
            // six seconds, or right after the player joins a guild, a request goes out.
            if ((DateTime.Now - _lastTime).TotalSeconds > PING_FREQUENCY_SECONDS || _lastPlayerIsGuildMemberState != playerIsGuildMemberState)
            {
                _lastTime = DateTime.Now;
                _lastPlayerIsGuildMemberState = playerIsGuildMemberState;
                if (playerIsGuildMemberState)
                {
                    // Don't care about the response :D
                    new GuildGetInfoServerCommand(null).StartRequest();
                }
                else
                {
                    // Don't care about the response :D
                    new GuildGetJoinListServerCommand(null).StartRequest();
                }
            }
        }
    }
}
