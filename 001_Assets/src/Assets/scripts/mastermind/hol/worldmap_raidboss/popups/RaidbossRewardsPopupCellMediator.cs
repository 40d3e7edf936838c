/*
 * Wires a reward row's claim button to dispatch a claim signal carrying the row's model. It also
 * repositions the row's rewards table when the row is activated. The button handler is attached in
 * OnRegister and detached in OnRemove.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

// ReSharper disable InconsistentNaming

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.popups
{
    class RaidbossRewardsPopupCellMediator : Mediator
    {
        [Inject]
        public RaidbossRewardsPopupCellView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public ClaimRaidBossRewardsSignal ClaimRaidBossRewardsSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.ClaimButton.onClick, OnClaimButtonClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.ClaimButton.onClick, OnClaimButtonClick);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Repositions the table on activation so its layout matches the reward icons that
            // Populate added.
            View.RewardsTable.Reposition();
        }

        private void OnClaimButtonClick()
        {
            // Dispatches the model set by the cell view's Populate.
            ClaimRaidBossRewardsSignal.Dispatch(View.Model);
        }
    }
}
