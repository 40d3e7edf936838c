/*
 * Handles the home news popup's action button. A tap dismisses the popup and dispatches
 * DeepLinkButtonSignal with the ButtonFunction and ButtonFunctionTarget of the news item that
 * HomeNewsPopupView.Populate stored.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.commands;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.popups
{
    public class HomeNewsPopupMediator : Mediator
    {
        [Inject] public HomeNewsPopupView View { get; set; }
        [Inject] public DeepLinkButtonSignal DeepLinkButtonSignal { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(this.View.ActionButton.onClick, OnButtonTapped);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(this.View.ActionButton.onClick, OnButtonTapped);
            base.OnRemove();
        }

        private void OnButtonTapped()
        {
            this.PopupManager.DismissPopup<HomeNewsPopupView>();
            // The news item is read from the view after the dismiss call, so the view's HomeNews
            // must still be set at that point.
            this.DeepLinkButtonSignal.Dispatch(View.HomeNews.ButtonFunction, View.HomeNews.ButtonFunctionTarget);
        }
    }
}
