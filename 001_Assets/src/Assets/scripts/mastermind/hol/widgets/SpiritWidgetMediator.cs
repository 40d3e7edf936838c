/*
 * Opens the refill popup for spirit when the spirit widget's plus button is clicked. The popup
 * gets the player from the injected IRemoteDataModel, not from the singleton that the widget
 * reads.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.popups;
using Assets.scripts.mastermind.hol.common;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
    internal class SpiritWidgetMediator: Mediator {

        [Inject]
        public SpiritWidget View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            EventDelegate.Add(View.PlusButton.onClick, OnPlusClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // Detached after the base removal, using the same delegate that OnRegister added, so
            // the listener does not outlive the mediator.
            EventDelegate.Remove(View.PlusButton.onClick, OnPlusClick);
        }

        private void OnPlusClick()
        {
            var popup = PopupManager.LoadPopup<RefillEnergyPopupView>(Popups.RefillEnergy);
            popup.Populate(RemoteDataModel.Player, ResourceType.Spirit);
        }
    }
}
