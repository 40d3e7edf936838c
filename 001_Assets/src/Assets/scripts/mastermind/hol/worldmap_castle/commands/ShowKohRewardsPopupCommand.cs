/*
 * Opens the castle rewards popup. Before showing it, the command asks the server for fresh
 * rewards, but only if more than StaticGameProp.KohRewardsPingFrequencySeconds have passed since
 * the last request. Otherwise it shows the popup straight away from the reward list already held
 * in RemoteDataModel. The last-request time is static, so every instance of the command shares the
 * same throttle.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.net;
using mastermind.hol.gamedata.models.common;
using mastermind.gamedata.models.common;
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using mastermind.hol.gamedata.models.property;
using Assets.scripts.mastermind.hol.worldmap_castle.popups;
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.worldmap_castle.commands
{
    public class ShowKohRewardsPopupCommand : Command
    {        
        [Inject]
        public IPopupManager PopupManager { get; set; }
        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }
        /// <summary>
        /// Starting one day in the past makes the first run send a request, unless the ping
        /// frequency is longer than a day.
        /// </summary>
        private static DateTime _lastTime = DateTime.Now.AddDays(-1);

        public override void Execute()
        {
            if((DateTime.Now - _lastTime).TotalSeconds > StaticGameProp.KohRewardsPingFrequencySeconds)
            {
                // The time is recorded before the request starts. A failed request therefore still
                // blocks new requests for the whole interval, and in that window the popup shows
                // whatever list is already held.
                _lastTime = DateTime.Now;
                GetKohRewardsServerCommand command = new GetKohRewardsServerCommand(OnServerCommandComplete);
                command.StartRequest();
            }
            else
            {
                ShowPopup();
            }
        }

        /// <summary>
        /// When the request fails, no popup is shown at all.
        /// </summary>
        private void OnServerCommandComplete(bool success, List<IRemoteModel> objects, FlashInfo flashinfo)
        {
            if(success)
            {
                ShowPopup();
            }
        }

        private void ShowPopup()
        {
            CastleRewardsPopupView castleRewardsPopupView = PopupManager.LoadPopup<CastleRewardsPopupView>(Popups.WorldMapCastleRewardsPopupView);
            castleRewardsPopupView.Populate(RemoteDataModel.KohPlayerRewardList.PlayerRewards);
        }
    }
}
