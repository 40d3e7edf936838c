/*
 * Drives the harvester world map screen. On registration it builds on the shared world map
 * mediator, hooks the reports and refresh buttons to popups, and hands the node container the
 * Camera component from the camera view. It also ties the new-report badge to harvester battle
 * report notifications. OnRemove undoes the button hooks and the notification registration before
 * the base cleanup runs.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.worldmap_harvester;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.worldmap_castle.commands;
using mastermind.hol.gamedata.models.property;
using Assets.scripts.mastermind.hol.util;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.worldmap.ui;
using mastermind.hol.gamedata.models.notifications;
using Assets.scripts.mastermind.hol.notifications;
using Assets.scripts.mastermind.hol.popups;
using mastermind.hol.gamedata.net;

namespace mastermind.hol.worldmap_harvester
{
    public class WorldMapHarvesterMediator : WorldMapMediator
    {
        #region Public Variables

        [Inject]
        public WorldMapHarvesterView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        /// <summary>
        /// Gives the base mediator the view's GameObject.
        /// </summary>
        protected override GameObject ViewGameObject { get { return View.gameObject; } }
        protected GameObject ViewVignette { get { return View.VignetteTexture; } }

        #endregion

        #region Public Methods

        public override void OnRegister()
        {
            base.OnRegister();

            EventDelegate.Add(View.ReportsButton.onClick, LoadReportsPopup);
			EventDelegate.Add(View.RefreshButton.onClick, LoadRefreshHarvesterPopup);
			View.NodeView.Initialize(View.CameraView.GetComponent<Camera>());
			
			View.NewHarvesterReportNotification.RegisterInAppNotification(InAppNotificationManager.HarvesterBattleReports);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.ReportsButton.onClick, LoadReportsPopup);
			EventDelegate.Remove(View.RefreshButton.onClick, LoadRefreshHarvesterPopup);
			
			View.NewHarvesterReportNotification.UnRegisterInAppNotification();
			
            base.OnRemove();
        }


        #endregion

        #region Private Methods

        private void LoadReportsPopup()
        {
            // Both popups open without data; each button only names which popup to load.
            PopupManager.LoadPopup(Popups.HarvesterReportsView);
        }

        private void LoadRefreshHarvesterPopup()
        {
			PopupManager.LoadPopup(Popups.HarvesterRefreshView);
		}
        #endregion
    }
}
