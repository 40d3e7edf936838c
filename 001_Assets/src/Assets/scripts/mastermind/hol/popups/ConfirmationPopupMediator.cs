/*
 * Turns the confirm and cancel buttons of a confirmation popup into calls to the callbacks stored
 * on its view. Either button dismisses the popup through the popup manager and then runs its
 * callback if one is set. With no callbacks, both buttons only close the popup.
 */
using Assets.scripts.mastermind.hol.common;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.popups
{
    public class ConfirmationPopupMediator : Mediator
    {
        [Inject]
        public ConfirmationPopupView View { get; set; }
        
        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.ConfirmButton.onClick, OnConfirm);
            EventDelegate.Add(View.CancelButton.onClick, OnCancel);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.ConfirmButton.onClick, OnConfirm);
            EventDelegate.Remove(View.CancelButton.onClick, OnCancel);
        }

        private void OnConfirm()
        {
            // Dismissal is requested before the callback runs, so the callback always runs after
            // the close request.
            PopupManager.DismissPopup<ConfirmationPopupView>();
            
            if (View.OnConfirm != null)
            {
                View.OnConfirm();
            }
        }

        private void OnCancel()
        {
            PopupManager.DismissPopup<ConfirmationPopupView>();
            
            if (View.OnCancel != null)
            {
                View.OnCancel();
            }
        }
    }
}
