/*
 * Connects one steal-report cell's two buttons to app-wide actions. The player-info button opens a
 * PvP player info popup for the report's attacker, and the revenge button dispatches the report
 * through a signal. Both handlers read View.PlayerPvpReport when tapped, so the view must be
 * populated before any tap.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using mastermind.hol.main;
using mastermind.hol.gamedata.models.pvp;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using Assets.scripts.mastermind.hol.common;

namespace mastermind.hol.worldmap_harvester.views
{
public class HarvesterStealReportCellMediator : Mediator
{
        [Inject]
        public HarvesterStealReportCellView View { get; set;}

		[Inject]
		public GetHarvesterRevengeBattleListSignal GetHarvesterRevengeBattleListSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        #region Mediator

        public override void OnRegister()
        {
            base.OnRegister();

			EventDelegate.Add(View.RevengeButton.onClick, RevengeButtonTapped);
            EventDelegate.Add(View.PlayerInfoButton.onClick, PlayerInfoTapped);
		}
        public override void OnRemove()
        {
            // Removes the same delegates OnRegister added, so a removed mediator no longer reacts
            // to taps.
            EventDelegate.Remove(View.RevengeButton.onClick, RevengeButtonTapped);
            EventDelegate.Remove(View.PlayerInfoButton.onClick, PlayerInfoTapped);
            base.OnRemove();
        }

        #endregion

        #region Button Delegates

        // Player Info Popup Tapped
        private void PlayerInfoTapped()
        {
            PlayerInfoPopupView inspectPopup = PopupManager.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo, false);
            // Passes the attacker's display name and id from the stored report.
            inspectPopup.Populate(View.PlayerPvpReport.DisplayAttackerName, View.PlayerPvpReport.AttackerPlayerId, 
                PlayerInfoPopupView.ViewState.Pvp);
        }

		private void RevengeButtonTapped()
        {
			GetHarvesterRevengeBattleListSignal.Dispatch(View.PlayerPvpReport);
        }
        #endregion
    }
}
