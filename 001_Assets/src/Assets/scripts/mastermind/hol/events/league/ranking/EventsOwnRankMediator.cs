/*
 * Opens the item popup for the view's featured reward crate when its top reward button is clicked.
 */
using Assets.scripts.mastermind.hol.common;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.events.league.ranking
{
    public class EventsOwnRankMediator : Mediator
    {
        [Inject]
        public EventsOwnRankView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // Paired with the removal in OnRemove so the handler isn't left on the button after
            // the mediator goes.
            EventDelegate.Add(View.TopRewardButton.onClick, OnTopRewardClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.TopRewardButton.onClick, OnTopRewardClick);
        }

        private void OnTopRewardClick()
        {
            // CrateItem is set only when EventsOwnRankView.Populate found an item loot, so clicks
            // do nothing otherwise.
            if (View.CrateItem != null)
            {
                PopupManager.LoadItemPopup(View.CrateItem);
            }
        }
    }
}
