/*
 * Requests the harvester battle list from the server, passing the injected BuyRefresh flag with
 * the request. When the request succeeds it dispatches the success signal; a failure is logged and
 * no signal is sent. The command is retained for the request and released in the callback.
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
    public class GetHarvesterBattleListCommand : strange.extensions.command.impl.Command
    {
        #region Public Variables

        [Inject]
        public bool BuyRefresh { get; set; }

        [Inject]
        public GetHarvesterBattleListSuccessSignal GetHarvesterBattleListSuccessSignal { get; set; }

        #endregion

        #region Public Methods

        public override void Execute()
        {
            Retain();
            // BuyRefresh is sent unchanged; this command does not act on its value itself.
            var serverCommand = new HarvesterGetBattleListServerCommand(OnGetHarvesterBattleListComplete, BuyRefresh);
            serverCommand.StartRequest();
        }

        #endregion

        #region Private Methods

        private void OnGetHarvesterBattleListComplete(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
        {
            if (success)
            {
                GetHarvesterBattleListSuccessSignal.Dispatch();
            }
            else
            {
				Logger.Error("Get harvester battle list failed!");
            }
            Release();
        }

        #endregion
    }
}
