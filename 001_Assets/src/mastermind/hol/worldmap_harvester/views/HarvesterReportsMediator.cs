/*
 * Keeps the harvester reports popup current. Whenever the remote harvester list changes, and once
 * on activation if that list is loaded, it takes the player's PvP reports of the harvester PvP
 * type. It sorts them newest first by creation time and hands them to the view. The handler is
 * subscribed in OnRegister and unsubscribed in OnRemove.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.pvp;
using strange.extensions.mediation.impl;
using System.ComponentModel;
using System.Linq;

namespace mastermind.hol.worldmap_harvester.views
{
    public class HarvesterReportsMediator : Mediator
    {
        [Inject]
        public HarvesterReportsView View { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }


        public override void OnRegister()
        {
            base.OnRegister();
            RemoteDataModel.PlayerHarvesterListChanged += OnPlayerHarvesterListChanged;
        }

        public override void OnRemove()
        {
            RemoteDataModel.PlayerHarvesterListChanged -= OnPlayerHarvesterListChanged;
            base.OnRemove();
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // The null check only gates the first fill; the handler itself never reads
            // PlayerHarvesterList.
            if (RemoteDataModel.PlayerHarvesterList != null)
            {
                // The nulls are harmless because the handler ignores its sender and arguments.
                OnPlayerHarvesterListChanged(null, null);
            }
        }

        private void OnPlayerHarvesterListChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reports come from PlayerPvpReportList, not the harvester list; the list change only
            // serves as the trigger to rebuild.
            var playerHarvesterStealReports = PlayerPvpReportList.GetReports(PvpMatchType.PlayerHarvesterPvp)
                                                                 .OrderByDescending(reports => reports.TimeCreated)
                                                                 .ToList();

            View.Populate(playerHarvesterStealReports);
        }

    }
}
