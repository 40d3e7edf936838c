/*
 * Mediator for a revenge-list cell whose view button closes the revenge and reports popups, then
 * deep-links to the castle of the cell's model. The click handler is attached on register and
 * removed on remove.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.commands;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    class CastleRevengePopupCellMediator : Mediator
    {
        [Inject]
        public CastleRevengePopupCellView View { get; set; }

        [Inject]
        public DeepLinkCastleSignal DeepLinkCastleSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.ViewButton.onClick, OnViewButtonClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.ViewButton.onClick, OnViewButtonClick);
        }

        private void OnViewButtonClick()
        {
            // Both popups are closed first so neither stays over the castle shown by the deep
            // link.
            PopupManager.DismissPopup<CastleRevengePopupView>();
            PopupManager.DismissPopup<CastleReportsPopupView>();
            DeepLinkCastleSignal.Dispatch(View.Model.StaticKohCastle);
        }
    }
}
