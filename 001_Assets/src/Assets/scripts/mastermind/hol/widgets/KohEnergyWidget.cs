/*
 * Shows the player's Koh energy as a current-against-total progress widget, and opens the energy
 * refill popup when the widget's plus button is clicked. The widget reads both values from the
 * RemoteDataModel singleton. The mediator instead passes the player from its injected
 * IRemoteDataModel, so the popup works on whichever model instance injection supplies.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.popups;
using Assets.scripts.mastermind.hol.common;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
    
    public class KohEnergyWidget : AbstractPlayerProgressWidget
    {
        protected override long GetResourceCount()
        {
            return RemoteDataModel.Instance.Player.KohEnergy;
        }

        protected override long GetResourceTotal()
        {
            return RemoteDataModel.Instance.Player.TotalKohEnergy;
        }
    }

    public class KohEnergyWidgetMediator : Mediator
    {
        [Inject]
        public KohEnergyWidget View { get; set; }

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
            // Detaches the same delegate that OnRegister added, before the base removal runs, so
            // clicks after removal no longer open popups.
            EventDelegate.Remove(View.PlusButton.onClick, OnPlusClick);

            base.OnRemove();
        }

        private void OnPlusClick()
        {
            var popup = PopupManager.LoadPopup<RefillEnergyPopupView>(Popups.RefillEnergy);
            popup.Populate(RemoteDataModel.Player, ResourceType.Koh_Energy);
        }
    }
}
