/*
 * Opens the player info popup in its PvP state for the castle shown in a raiders list cell when
 * that cell's button is tapped. OnRegister adds the tap handler and OnRemove removes it. The
 * handler reads View.Castle, so the view's Populate must have set it before a tap.
 */
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.worldmap_castle.views
{
    public class WorldMapCastleRaidersCellMediator : Mediator
    {
        [Inject]
        public WorldMapCastleRaidersCellView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            EventDelegate.Add(View.Button.onClick, OnCellTapped);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.Button.onClick, OnCellTapped);

            base.OnRemove();
        }

        private void OnCellTapped()
        {
            var popup = PopupManager.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo);
            popup.Populate(View.Castle.DisplayPlayerName, View.Castle.PlayerId, PlayerInfoPopupView.ViewState.Pvp);
        }
    }
}
