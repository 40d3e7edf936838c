/*
 * Buys a refresh of the player's harvesters on the server. On success it dispatches the signal
 * that reloads every harvester node on the map; on failure it only logs an error.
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
    public class BuyRefreshHarvestersCommand : strange.extensions.command.impl.Command
    {
        #region Public Variables

        [Inject]
        public ReloadAllHarvesterNodesSignal ReloadAllHarvesterNodesSignal { get; set; }

        #endregion

        #region Public Methods

        public override void Execute()
        {
            // Retain keeps the command alive across the asynchronous request. Both paths in the
            // completion callback call Release, which ends the command.
            Retain();
            var serverCommand = new HarvestersBuyRefreshServerCommand(OnHarvestersBuyRefreshComplete);
            serverCommand.StartRequest();
        }

        #endregion

        #region Private Methods

        private void OnHarvestersBuyRefreshComplete(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
        {
            if (success)
            {
                ReloadAllHarvesterNodesSignal.Dispatch();
            }
            else
            {
				Logger.Error("Buy Harvester Refresh failed!");
            }
            Release();
        }

        #endregion
    }
}
