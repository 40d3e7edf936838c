/*
 * Opens the player info popup for the member shown in a guild rankings cell when the cell's button
 * is clicked. The click listener is added on register and removed on removal.
 */
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups.playerinfo;

namespace Assets.scripts.mastermind.hol.guild.popups
{
    class GuildRankingsPopupCellMediator: Mediator
    {
        [Inject]
        public GuildRankingsPopupCellView View { get; set; }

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
            PlayerInfoPopupView popupView = PopupManager.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo);
            // Uses the model set by the cell's latest Populate call.
            popupView.Populate(View.Model.GuildMember);
        }
    }
}
