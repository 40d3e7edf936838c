/*
 * Wires one castle battle-report cell's revenge, go-to-castle and player-info buttons to handlers
 * that act on the report held by its view. Handlers are attached in OnRegister and the same
 * delegates are removed in OnRemove, so the two lists must stay in step.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.commands;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    class CastleReportsPopupCellMediator : Mediator
    {
        [Inject]
        public CastleReportsPopupCellView View { get; set; }
        [Inject]
        public IPopupManager PopupManager { get; set; }
        [Inject]
        public ShowKohRevengeBattleListSignal ShowKohRevengeBattleListSignal { get; set; }
        [Inject]
        public DeepLinkCastleSignal DeepLinkCastleSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.RevengeButton.onClick, RevengeButtonTapped);
            EventDelegate.Add(View.GoToCastleButton.onClick, GoToCastleButtonTapped);
            EventDelegate.Add(View.PlayerInfoButton.onClick, PlayerInfoTapped);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.RevengeButton.onClick, RevengeButtonTapped);
            EventDelegate.Remove(View.GoToCastleButton.onClick, GoToCastleButtonTapped);
            EventDelegate.Remove(View.PlayerInfoButton.onClick, PlayerInfoTapped);
        }

        private void GoToCastleButtonTapped()
        {
            // The reports popup is dismissed before the deep link so it does not stay open over
            // the castle being shown.
            PopupManager.DismissPopup<CastleReportsPopupView>();
            DeepLinkCastleSignal.Dispatch(View.PlayerPvpReport.GetStaticKohCastle());
        }

        private void PlayerInfoTapped()
        {
            // Opens the player-info popup in its PvP state for the report's attacker, using the
            // display name and player id.
            var playerInfoPopup = PopupManager.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo);
            playerInfoPopup.Populate(
                View.PlayerPvpReport.DisplayAttackerName,
                View.PlayerPvpReport.AttackerPlayerId,
                PlayerInfoPopupView.ViewState.Pvp
            );
        }

        private void RevengeButtonTapped()
        {
            // Passes the whole report on; the cell's revenge button is already hidden for a
            // revenged report or one from another event.
            ShowKohRevengeBattleListSignal.Dispatch(View.PlayerPvpReport);
        }
    }
}
