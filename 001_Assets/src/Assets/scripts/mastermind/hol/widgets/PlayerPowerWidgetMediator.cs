/*
 * Hooks the power widget's plus button to the shared error popup, which is populated with the
 * "POWER_WIDGET" key. The click handler is added after base registration and removed after base
 * removal, using the same method both times so that the removal matches the earlier add.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
    internal class PlayerPowerWidgetMediator: Mediator {

        [Inject]
        public PlayerPowerWidget View { get; set; }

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
            popup.Populate(null, null, "POWER_WIDGET", true);
        }
    }
}
