/*
 * Wires the refresh popup's two buttons to signals. The first button dispatches the buy-refresh
 * signal for player harvesters, and the second dispatches the battle-list request signal with
 * true. Each dismisses the popup first. Handlers are added in OnRegister and removed in OnRemove.
 */
using Assets.scripts.mastermind.hol.common;
using strange.extensions.mediation.impl;

namespace mastermind.hol.worldmap_harvester.views
{
    public class HarvesterRefreshMediator : Mediator
    {
        [Inject]
        public HarvesterRefreshView View { get; set; }

        [Inject]
        public BuyRefreshHarvesterSignal BuyRefreshHarvesterSignal { get; set; }

        [Inject]
        public GetHarvesterBattleListSignal GetHarvesterBattleListSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            EventDelegate.Add(View.RefreshPlayerHarvestersButton.onClick, RefreshPlayerHarvesters);
            EventDelegate.Add(View.RefreshHarvesterBattlesButton.onClick, RefreshHarvesterBattles);
        }

        public override void OnRemove()
        {
            // Removing the same method groups undoes the Add calls; without this the buttons would
            // keep calling into a removed mediator.
            EventDelegate.Remove(View.RefreshPlayerHarvestersButton.onClick, RefreshPlayerHarvesters);
            EventDelegate.Remove(View.RefreshHarvesterBattlesButton.onClick, RefreshHarvesterBattles);

            base.OnRemove();
        }

        private void RefreshPlayerHarvesters()
        {
            // The dismissal is requested before the signal, so the popup closes whatever its
            // handlers then do.
            ClosePopup();
            BuyRefreshHarvesterSignal.Dispatch();
        }

        private void RefreshHarvesterBattles()
        {
            ClosePopup();
            // The value true is passed on to the battle-list signal's handler, which decides its
            // meaning.
            GetHarvesterBattleListSignal.Dispatch(true);
        }

        private void ClosePopup()
        {
            PopupManager.DismissPopup<HarvesterRefreshView>();
        }
    }
}
