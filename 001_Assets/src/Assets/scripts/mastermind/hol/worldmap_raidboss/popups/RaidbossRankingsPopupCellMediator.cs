/*
 * Opens the player info popup for the guild member shown in a ranking row when that row's button
 * is clicked. The click handler is attached in OnRegister and detached in OnRemove, so it lives
 * only as long as the mediator is registered.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.common;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.popups
{
    class RaidbossRankingsPopupCellMediator : Mediator
    {
        [Inject]
        public RaidbossRankingsPopupCellView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.Button.onClick, OnPlayerClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();            
            EventDelegate.Remove(View.Button.onClick, OnPlayerClick);
        }

        private void OnPlayerClick()
        {
            var popup = PopupManager.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo);
            // Reads the row's Model, which the cell view sets in Populate.
            popup.Populate(View.Model.GuildMember);
        }
    }
}
