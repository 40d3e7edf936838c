/*
 * Connects the upgrade popup's buy button. A click closes the popup and dispatches
 * GuildUpgradeItemRankSignal with the item the view was populated with.
 */
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using Assets.scripts.mastermind.hol.common;

using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.store.popups
{
    public class GuildUpgradeItemPopupMediator : Mediator
    {
        [Inject] public GuildUpgradeItemPopupView View { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject] public GuildUpgradeItemRankSignal GuildUpgradeItemRankSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.BuyButton.onClick, OnBuyClick);
        }

        public override void OnRemove()
        {
            // Removes the same handler added in OnRegister, so a removed mediator no longer reacts
            // to clicks.
            EventDelegate.Remove(View.BuyButton.onClick, OnBuyClick);
            base.OnRemove();
        }

        private void OnBuyClick()
        {
            PopupManager.DismissPopup<GuildUpgradeItemPopupView>();
            // View.Item is the item last passed to GuildUpgradeItemPopupView.Populate.
            GuildUpgradeItemRankSignal.Dispatch(View.Item);
        }
    }
}
