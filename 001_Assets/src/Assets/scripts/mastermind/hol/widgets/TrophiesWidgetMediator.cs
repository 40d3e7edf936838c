/*
 * Routes the trophies widget's plus button to the error popup populated with the "TROPHY_WIDGET"
 * key.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
    internal class TrophiesWidgetMediator : Mediator
    {
        [Inject]
        public TrophiesWidget View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            EventDelegate.Add(View.PlusButton.onClick, OnPlusClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            EventDelegate.Remove(View.PlusButton.onClick, OnPlusClick);
        }

        private void OnPlusClick()
        {
            var popup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
            // The first two arguments are null, and only the widget key and the trailing true are
            // supplied, as in the other plain resource mediators.
            popup.Populate(null, null, "TROPHY_WIDGET", true);
        }
    }
}
