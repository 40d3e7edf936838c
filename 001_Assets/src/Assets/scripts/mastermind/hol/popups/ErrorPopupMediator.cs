/*
 * Runs the error popup's behaviour: the view's ErrorShownSignal plays the error sound, and the OK
 * button dismisses the popup and then acts on the view's error data. Listeners are added on
 * register and removed on remove.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.commands;
using mastermind.hol.gamedata.models.error;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.popups
{
    public class ErrorPopupMediator : Mediator
    {
        [Inject]
        public ErrorPopupView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public LoadStoreSignal LoadStoreSignal { get; set; }

        [Inject]
        public DeepLinkButtonSignal DeepLinkButtonSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.ErrorShownSignal.AddListener(ErrorPopup);
            EventDelegate.Add(View.OkayButton.onClick, OnOkayButtonClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.ErrorShownSignal.RemoveListener(ErrorPopup);
            EventDelegate.Remove(View.OkayButton.onClick, OnOkayButtonClick);
        }

        private void ErrorPopup()
        {
            global::mastermind.hol.main.SfxManager.Play(StaticGameProp.ErrorSfx);
        }

        private void OnOkayButtonClick()
        {
            PopupManager.DismissPopup<ErrorPopupView>();
            // Without error data, OK only closes the popup.
            if (View.ErrorStringData == null) return;
            // Retry restarts the same command object held by the view. Every other button
            // function, including ones this switch does not name, is dispatched to the deep-link
            // signal together with its target.
            switch (View.ErrorStringData.ButtonFunction)
            {
                case ButtonFunction.Retry:
                    View.JsonServerCommand.StartRequest();
                    break;

                default:
                    DeepLinkButtonSignal.Dispatch(View.ErrorStringData.ButtonFunction, View.ErrorStringData.ButtonFunctionTarget);
                    break;
            }
        }
    }
}
