/*
 * Mediator for the salvage confirmation popup. Tapping Sell dispatches SalvageEquipmentSignal with
 * the equipment stored by the view's Populate, then dismisses the popup.
 */
using strange.extensions.mediation.impl;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.popups.equipment
{
    public class SalvageConfirmPopupMediator : Mediator
    {
        [Inject]
        public SalvageConfirmPopupView View { get; set; }

        [Inject]
        public SalvageEquipmentSignal SalvageEquipmentSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }


        public override void OnRegister ()
        {
            base.OnRegister ();

            EventDelegate.Add (View.SellButton.onClick, OnSell);
        }

        public override void OnRemove ()
        {
            base.OnRemove ();

            EventDelegate.Remove (View.SellButton.onClick, OnSell);
        }

        void OnSell ()
        {
            // Dispatched before the dismissal, so View.PlayerEquipment is read while the popup is
            // still loaded.
            SalvageEquipmentSignal.Dispatch (View.PlayerEquipment);
            PopupManager.DismissPopup<SalvageConfirmPopupView> ();
        }
    }
}
