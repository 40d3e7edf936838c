/*
 * Opens the energy refill popup for raid boss energy when the raid boss widget's plus button is
 * clicked. The player is passed from the injected remote data model. The listener is attached on
 * register and detached after base removal.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.popups;
using Assets.scripts.mastermind.hol.common;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
    internal class RaidbossWidgetMediator: Mediator
    {
        [Inject]
        public RaidbossWidget View { get; set; }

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

            EventDelegate.Remove(View.PlusButton.onClick, OnPlusClick);
        }

        private void OnPlusClick()
        {
            var popup = PopupManager.LoadPopup<RefillEnergyPopupView>(Popups.RefillEnergy);
            // The resource type chooses which player resource the shared refill popup is populated
            // for, and the Koh, spirit and stamina mediators differ only in this argument.
            popup.Populate(RemoteDataModel.Player, ResourceType.Raidboss_Energy);
        }
    }
}
