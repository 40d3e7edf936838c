/*
 * Connects the hard currency widget: its plus button opens the in-app purchase popup. Its
 * notification view is registered for IAP notifications while the mediator is registered and is
 * unregistered on removal.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using mastermind.hol.gamedata.models.notifications;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
    public class HardCurrencyWidgetMediator : Mediator
    {
        [Inject]
        public HardCurrencyWidget View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.PlusButton.onClick, OnPlusClick);
            View.InAppNotificationView.RegisterInAppNotification(InAppNotificationManager.Iaps);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.PlusButton.onClick, OnPlusClick);
            View.InAppNotificationView.UnRegisterInAppNotification();
        }

        private void OnPlusClick()
        {
            PopupManager.LoadPopup(Popups.Iap);
        }
    }
}
