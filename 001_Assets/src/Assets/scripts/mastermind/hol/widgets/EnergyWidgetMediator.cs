/*
 * Opens the energy refill popup when the energy widget's plus button is pressed, filling it with
 * the player and the Energy resource type. The click hookup made in OnRegister is removed in
 * OnRemove.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.popups;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
    public class EnergyWidgetMediator : Mediator
    {
        [Inject]
        public EnergyWidget View { get; set; }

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
            // The popup is loaded first and then populated from the injected remote data model.
            RefillEnergyPopupView refillEnergyPopupView =
                PopupManager.LoadPopup<RefillEnergyPopupView>(Popups.RefillEnergy);
            refillEnergyPopupView.Populate(RemoteDataModel.Player, ResourceType.Energy);
        }
    }
}
