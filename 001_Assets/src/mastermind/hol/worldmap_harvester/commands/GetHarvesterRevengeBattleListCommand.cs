/*
 * Fetches the harvester revenge battle list for the attacker in a PvP report, using the report's
 * UniqueId. On success it opens the revenge popup and fills it with the match list held by the
 * remote data model, plus the attacker's name and team power from the report. On failure it logs
 * an error and opens nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.signal.impl;
using mastermind.hol.net;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;
using Assets.scripts.mastermind.hol.common;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.pvp;
using Assets.scripts.mastermind.hol.net;
using mastermind.hol.gamedata.net;
using mastermind.hol.worldmap_harvester.views;
using Logger = mastermind.core.util.Logger;

namespace mastermind.hol.worldmap_harvester.commands
{
    public class GetHarvesterRevengeBattleListCommand : strange.extensions.command.impl.Command
    {
        #region Public methods

        [Inject]
		public PlayerPvpReport PlayerPvpReport { get; set; }

		[Inject]
		public IPopupManager PopupManager { get; set; }
		
		[Inject]
		public IRemoteDataModel RemoteDataModel { get; set; }
		
        public override void Execute()
        {
			Retain();
			
			var serverCommand = new HarvesterGetRevengeBattleListServerCommand(OnGetHarvesterRevengeBattleListComplete, PlayerPvpReport.UniqueId);
			serverCommand.StartRequest();
		}
		
		#endregion
		
		#region Private Methods
		
		private void OnGetHarvesterRevengeBattleListComplete(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
		{
            if (success)
			{
				var popup = PopupManager.LoadPopup<HarvesterRevengeView>(Popups.HarvesterRevengeView);
				// The match list is read from the remote data model after the request succeeds,
				// not from serverResultObjects.
				popup.Populate(RemoteDataModel.PlayerHarvesterPvpMatchList, PlayerPvpReport.AttackerName, PlayerPvpReport.AttackerTeamPower);
			}
			else
			{
				Logger.Error("Get harvester revenge battle list failed!");
			}
			
			Release();
        }

		#endregion
    }
}
