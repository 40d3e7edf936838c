/*
 * Claims the rewards of one harvester on the server, identified by the injected harvester's
 * UniqueId. On success it finds the harvester with the same UniqueId in the remote data model's
 * harvester list and dispatches a reload for that node. The node is therefore rebuilt from the
 * model's entry rather than from the injected object. On failure it only logs an error.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.signal.impl;
using mastermind.hol.net;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.worldmap_harvester.views;
using mastermind.hol.gamedata.models;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.net;
using Logger = mastermind.core.util.Logger;

namespace mastermind.hol.worldmap_harvester.commands
{
    public class ClaimHarvesterRewardsCommand : strange.extensions.command.impl.Command
    {
        #region Public Variables

        [Inject]
        public mastermind.gamedata.models.harvester.PlayerHarvester PlayerHarvester { get; set; }


        [Inject]
        public ReloadHarvesterNodeSignal ReloadHarvesterNodeSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        #endregion

        #region Public Methods

        public override void Execute()
        {
            // The command is held until the server callback runs, which releases it on both
            // success and failure.
            Retain();
            var serverCommand = new HarvesterRewardsClaimServerCommand(OnHarvestersClaimRewardsComplete, PlayerHarvester.UniqueId);
            serverCommand.StartRequest();
        }

        #endregion

        #region Private Methods

        private void OnHarvestersClaimRewardsComplete(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
        {
            if (success)
            {
                // First throws if no harvester in the list has this UniqueId.
                var oldHarvester = RemoteDataModel.PlayerHarvesterList.Harvesters.First(harvester => harvester.UniqueId == PlayerHarvester.UniqueId);
                ReloadHarvesterNodeSignal.Dispatch(oldHarvester);
            }
            else
            {
				Logger.Error("Claimed Harvester Rewards failed!");
            }
            Release();
        }

        #endregion
    }
}
