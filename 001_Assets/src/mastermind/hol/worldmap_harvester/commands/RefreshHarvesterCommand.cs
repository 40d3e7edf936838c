/*
 * Refreshes one harvester by refetching the full harvester list from the server, using the same
 * request as GetHarvestersCommand. On success it looks up the harvester whose UniqueId matches the
 * injected one in the remote data model and dispatches a reload for just that node. A failure is
 * only logged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.signal.impl;
using mastermind.hol.net;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.gamedata.models.harvester;
using mastermind.hol.worldmap_harvester.views;
using mastermind.hol.gamedata.net;
using Logger = mastermind.core.util.Logger;

namespace mastermind.hol.worldmap_harvester.commands
{
    public class RefreshHarvesterCommand : strange.extensions.command.impl.Command
    {
        #region Public Variables

        [Inject]
        public PlayerHarvester PlayerHarvester { get; set; }

        [Inject]
        public ReloadHarvesterNodeSignal ReloadHarvesterNodeSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        #endregion

        #region Public Methods

        public override void Execute()
        {
            Retain();
            var serverCommand = new HarvesterGetServerCommand(OnGetHarvestersCommandComplete);
            serverCommand.StartRequest();
        }

        #endregion

        #region Private Methods


        private void OnGetHarvestersCommandComplete(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
        {
            if (success)
            {
                // First throws if the list no longer holds this UniqueId. The node reloads with
                // the entry found here, not with the injected harvester.
                var oldHarvester = RemoteDataModel.PlayerHarvesterList.Harvesters.First(harvester => harvester.UniqueId == PlayerHarvester.UniqueId);
                ReloadHarvesterNodeSignal.Dispatch(oldHarvester);
            }
            else
            {
				Logger.Error("Reload Harvesters failed!");
            }
            Release();
        }

        #endregion
    }
}
