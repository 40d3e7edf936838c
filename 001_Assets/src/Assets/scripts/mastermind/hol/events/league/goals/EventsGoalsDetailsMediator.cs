/*
 * Connects the goal details panel to the rest of the screen. The show-details signal fills the
 * panel with a goal. The Claim and Show Me buttons dispatch the claim-reward and deep-link signals
 * with the panel's current static goal. Listeners and click delegates added in OnRegister are
 * removed in OnRemove.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.main;
using mastermind.hol.nav;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.events.league.goals
{
    public class EventsGoalsDetailsMediator : Mediator
    {
        [Inject]
        public EventsGoalsDetailsView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public EventsGoalsShowDetailsSignal EventsGoalsShowDetailsSignal { get; set; }

        [Inject]
        public ClaimGoalRewardSignal ClaimGoalRewardSignal { get; set; }

        [Inject]
        public DeepLinkGoalSignal DeepLinkGoalSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            EventsGoalsShowDetailsSignal.AddListener(OnShowDetailsSignal);
            EventDelegate.Add(View.ClaimButton.onClick, OnClaimGoalRewards);
            EventDelegate.Add(View.ShowMeButton.onClick, OnShowMeShowMe);
        }



        public override void OnRemove()
        {
            base.OnRemove();
            EventsGoalsShowDetailsSignal.RemoveListener(OnShowDetailsSignal);

            EventDelegate.Remove(View.ClaimButton.onClick, OnClaimGoalRewards);
            EventDelegate.Remove(View.ShowMeButton.onClick, OnShowMeShowMe);
        }

        private void OnClaimGoalRewards()
        {
            // Both button handlers use the goal stored by the most recent Populate call on the
            // view.
            ClaimGoalRewardSignal.Dispatch(View.MainEventGoal.StaticGoal);
        }

        private void OnShowMeShowMe()
        {
            DeepLinkGoalSignal.Dispatch(View.MainEventGoal.StaticGoal);
        }

        /// <summary>
        /// The payload is the full IMainEventGoal, which the view stores for later button clicks
        /// and refreshes.
        /// </summary>
        private void OnShowDetailsSignal(IMainEventGoal staticGoal)
        {
            View.Populate(staticGoal);
        }
    }
}
