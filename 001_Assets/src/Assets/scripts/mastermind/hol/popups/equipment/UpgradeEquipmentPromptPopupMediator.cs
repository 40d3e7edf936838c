/*
 * Mediator for the equipment upgrade prompt. Confirm closes the prompt and then dispatches
 * DeepLinkSuggestedEquipmentUpgradeSignal. The signal carries no data, so whoever handles it
 * decides what to open.
 */
using strange.extensions.mediation.impl;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.popups.equipment
{
    public class UpgradeEquipmentPromptPopupMediator : Mediator
    {
        [Inject]
        public UpgradeEquipmentPromptPopupView View { get; set; }

        [Inject]
        public DeepLinkSuggestedEquipmentUpgradeSignal DeepLinkSuggestedEquipmentUpgradeSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister ()
        {
            base.OnRegister ();

            EventDelegate.Add (View.ConfirmButton.onClick, OnConfirmClick);
        }

        public override void OnRemove ()
        {
            EventDelegate.Remove (View.ConfirmButton.onClick, OnConfirmClick);
            base.OnRemove ();
        }

        void OnConfirmClick ()
        {
            PopupManager.DismissPopup<UpgradeEquipmentPromptPopupView>();
            DeepLinkSuggestedEquipmentUpgradeSignal.Dispatch ();
        }
    }
}
