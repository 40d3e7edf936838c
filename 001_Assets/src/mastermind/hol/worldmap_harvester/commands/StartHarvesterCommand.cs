/*
 * Sends a start request to the server for the injected player harvester. On success it plays the
 * start sound, finds the harvester again by unique id in the remote data model, and dispatches the
 * reload signal with that entry; on failure it only logs. Retain in Execute and Release in the
 * callback keep the command alive until the reply arrives.
 */
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.gamedata.models.harvester;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using mastermind.hol.net;
using strange.extensions.command.impl;
using System.Collections.Generic;
using System.Linq;

namespace mastermind.hol.worldmap_harvester.commands
{
    public class StartHarvesterCommand : Command
    {
        [Inject]
        public PlayerHarvester PlayerHarvester { get; set; }

        [Inject]
        public ReloadHarvesterNodeSignal ReloadHarvesterNodeSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        public override void Execute()
        {
            // Paired with Release in the callback; without it the command could be finished before
            // the server answers.
            Retain();

            new HarvesterStartServerCommand(OnHarvestersStartCommandComplete, PlayerHarvester.UniqueId).StartRequest();
        }

        private void OnHarvestersStartCommandComplete(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
        {
            if (success)
            {
                SfxManager.Play(StaticGameProp.StartHarvesterSfx);
                // First throws if no harvester with this unique id is in the model's list. The
                // reload signal carries the entry from that list rather than the injected
                // PlayerHarvester.
                PlayerHarvester updatedHarvester = RemoteDataModel.PlayerHarvesterList.Harvesters.First(harvester => harvester.UniqueId == PlayerHarvester.UniqueId);
                ReloadHarvesterNodeSignal.Dispatch(updatedHarvester);
            }
            else
            {
                Logger.Error("Start Harvester failed!");
            }

            Release();
        }
    }
}
