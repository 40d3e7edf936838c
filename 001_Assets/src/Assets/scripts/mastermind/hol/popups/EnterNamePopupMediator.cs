/*
 * Handles the OK button of the name-entry popup. It sends a name change request and closes the
 * popup at once, without waiting for the reply.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using mastermind.core.util;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.popups
{
    public class EnterNamePopupMediator : Mediator
    {
        [Inject]
        public EnterNamePopupView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.OkayButton.onClick, OnOkTapped);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.OkayButton.onClick, OnOkTapped);
            base.OnRemove();
        }

        private void OnOkTapped()
        {
            string value = View.InputField.value;
            // Input equal to the placeholder text is ignored, and the popup stays open.
            if(value != View.InputField.defaultText)
            {
                // Captured now so the reply reaches the callback that was set at tap time, even if
                // the view is repopulated before the reply arrives.
                var onComplete = View.OnComplete;
                new PlayerChangeNameServerCommand((success, rm, fi) =>
                {
                    if (onComplete != null) onComplete(success);
                },value).StartRequest();
                PopupManager.DismissPopup<EnterNamePopupView>();
            }
        }
    }
}
