/*
 * Sends the guild-creation request with the injected parameters and stays retained until the
 * server calls back, then releases without reading the success flag or the returned objects.
 */
using Assets.scripts.mastermind.hol.net;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.net;
using mastermind.gamedata.models.common;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.guild.commands
{
    internal class CreateGuildCommand : Command
    {
        [Inject]
        public CreateGuildParams CreateGuildParams { get; set; }

        public override void Execute()
        {
            Retain();

            new GuildCreateServerCommand(OnCreateGuildComplete, CreateGuildParams).StartRequest();
        }

        void OnCreateGuildComplete(bool success, List<IRemoteModel> serverresultobjects, FlashInfo flashInfo)
        {
            Release();
        }
    }
}
