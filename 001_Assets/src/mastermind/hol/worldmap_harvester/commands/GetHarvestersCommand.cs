/*
 * Fetches the player's harvesters from the server and, when that succeeds, dispatches the signal
 * that reloads all harvester nodes; a failure is only logged. Retain and Release bracket the
 * asynchronous request so the command lives until its callback runs.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.signal.impl;
using mastermind.hol.net;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.net;
using Logger = mastermind.core.util.Logger;

namespace mastermind.hol.worldmap_harvester.commands
{
    public class GetHarvestersCommand : strange.extensions.command.impl.Command
    {
        #region Public Variables

        [Inject]
        public ReloadAllHarvesterNodesSignal ReloadAllHarvesterNodesSignal { get; set; }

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
                ReloadAllHarvesterNodesSignal.Dispatch();
            }
            else
            {
				Logger.Error("Get Harvesters failed!");
            }
            Release();
        }

        #endregion
    }
}
