/*
 * Claims the final leaderboard reward. A click dispatches the claim signal with the view's event
 * and matched reward, then hides the claim button.
 */
using Assets.scripts.mastermind.hol.common;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.events.league.rewards.final
{
    class EventsRewardsFinalMediator : Mediator
    {
        [Inject]
        public EventsRewardsFinalView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public EventsLeaderboardClaimRewardSignal EventsLeaderboardClaimRewardSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.ClaimRewardsButton.onClick, OnClaimClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.ClaimRewardsButton.onClick, OnClaimClick);
        }

        void OnClaimClick()
        {
            EventsLeaderboardClaimRewardSignal.Dispatch(View.MainEvent, View.Reward);
            // The button is hidden as soon as the claim is dispatched, so it can't be tapped
            // again. It comes back only if a FinalStatusChanged repopulate finds rewards still
            // available.
            View.ClaimRewardsButton.gameObject.SetActive(false);
        }
    }
}
