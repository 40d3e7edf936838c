/*
 * Connects the purchase-amount popup's two buttons to the buy signals. The gem button dispatches
 * StoreBuyItemSignal and the guild button dispatches BuyGuildItemSignal, each with the popup's
 * item and the amount read from the slider at click time. The handlers are added on register and
 * removed before base.OnRemove.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
namespace mastermind.hol.store
{
    public class PurchaseAmountMediator : Mediator
    {
        [Inject]
        public PurchaseAmountView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public StoreBuyItemSignal StoreBuyItemSignal { get; set; }

        [Inject]
        public BuyGuildItemSignal BuyGuildItemSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            EventDelegate.Add(View.GemBuyButton.onClick, BuyButtonClicked);
            EventDelegate.Add(View.GuildItemButton.onClick, GuildItemButtonClicked);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.GemBuyButton.onClick, BuyButtonClicked);
            EventDelegate.Remove(View.GuildItemButton.onClick, GuildItemButtonClicked);
            base.OnRemove();
        }

        private void BuyButtonClicked()
        {
            StoreBuyItemSignal.Dispatch(View.Item, View.GetAmount());
        }

        private void GuildItemButtonClicked()
        {
            BuyGuildItemSignal.Dispatch(View.Item, View.GetAmount());
        }
    }
}
