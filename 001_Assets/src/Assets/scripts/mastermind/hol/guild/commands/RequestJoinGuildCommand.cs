/*
 * Sends a join request for the injected guild id and stays retained until the server answers. If
 * the request succeeded but the player is still not a guild member, an error popup shows the
 * GUILD_REQUEST_PENDING text; a failed request or immediate membership shows nothing.
 */
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.net;
using mastermind.gamedata.models.common;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.guild.commands
{
    internal class RequestJoinGuildCommand : Command
    {
        [Inject]
        public string GuildId { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void Execute()
        {
            Retain();

            new GuildRequestJoinServerCommand(OnServerCommandComplete, GuildId).StartRequest();
        }

        private void OnServerCommandComplete(bool success, List<IRemoteModel> serverresultobjects, FlashInfo flashInfo)
        {
            // Membership is read when the callback runs, so the check sees the player model as it
            // stands after the response.
            if (success && !RemoteDataModel.Instance.Player.IsGuildMember)
            {
                var p = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                p.Populate(null, null, "GUILD_REQUEST_PENDING");
            }

            Release();
        }
    }
}
