/*
 * Shows one main event as a three-tab page of goals, rankings and rewards, with a header, the
 * player's own rank and claimable-count badges. Populate picks the opening tab and hands off to
 * _Populate, which rebinds the model's change events and refills every child view. Later goal or
 * final-status changes rerun _Populate, while leaderboard page changes refresh only the rankings.
 * While the view is enabled, a coroutine rewrites the time label once a second.
 */
using System.Collections;
using System.ComponentModel;
using Assets.scripts.mastermind.hol.events.league.goals;
using Assets.scripts.mastermind.hol.events.league.ranking;
using Assets.scripts.mastermind.hol.events.league.rewards;
using Assets.scripts.mastermind.hol.notifications;
using gamedataUtil = mastermind.hol.gamedata.util;
using mastermind.hol.gamedata.models.leaderboard.view;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events.league
{
    public class EventsLeagueView : View
    {
        [SerializeField]
        public UILabel HeaderLabel;

        [SerializeField]
        public UILabel LimitedTimeLabel;

        [SerializeField]
        public UIToggle GoalTab;

        [SerializeField]
        public UIToggle RankingsTab;

        [SerializeField]
        public UIToggle RewardsTab;

        [SerializeField]
        public EventsGoalsView GoalsView;

        [SerializeField]
        public EventsRankingView RankingsView;

        [SerializeField]
        public EventsRewardsView RewardsView;

        [SerializeField]
        public EventsOwnRankView OwnRankView;

        [SerializeField]
        public InAppNotificationView GoalsNotificationView;

        [SerializeField]
        public InAppNotificationView RewardsNotificationView;

        [SerializeField]
        public UIButton ShowMeButton;
        
        internal IMainEventDisplayModel MainEventModel;

        public void Populate(IMainEventDisplayModel mainEvent)
        {
            // Scroll positions are reset only when an earlier event is being replaced, so the
            // first population leaves them as laid out.
            if (MainEventModel != null)
            {
                RankingsView.ResetPosition();
                RewardsView.OngoingView.ResetPosition();
            }
            
            // Opens on the rewards tab when leaderboard rewards are available to claim, otherwise
            // on the goals tab.
            if (mainEvent.HasLbRewardsAvailable())
            {
                RewardsTab.value = true;
            }
            else
            {
                GoalTab.value = true;
            }
            _Populate(mainEvent);
        }

        private void _Populate(IMainEventDisplayModel mainEvent)
        {
            // Handlers are detached from the previous model first. When the same model is
            // repopulated from its own change event, this keeps exactly one subscription per
            // event.
            if (MainEventModel != null)
            {
                MainEventModel.GoalsChanged -= OnMainEventChanged;
                MainEventModel.FinalStatusChanged -= OnMainEventChanged;
                MainEventModel.LeaderboardPageChanged -= OnLeaderboardPageChanged;
            }

            MainEventModel = mainEvent;

            // Show Me appears only for an active event that has at least one playable goal.
            ShowMeButton.gameObject.SetActive(
                MainEventModel.IsActive() &&
                MainEventModel.Goals.Find(x => x.IsPlayable()) != null);

            MainEventModel.GoalsChanged += OnMainEventChanged;
            MainEventModel.FinalStatusChanged += OnMainEventChanged;
            MainEventModel.LeaderboardPageChanged += OnLeaderboardPageChanged;

            HeaderLabel.SetKey(mainEvent.DisplayName);
            GoalsNotificationView.Populate(mainEvent.NumClaimableGoals());
            RewardsNotificationView.Populate(mainEvent.NumClaimableLbRewards());

            // Cleared here; UpdateTime fills the label on its next tick, within a second.
            LimitedTimeLabel.text = string.Empty;

            // Populate the three tabs
            GoalsView.Populate(mainEvent);
            RewardsView.Populate(mainEvent);
            RankingsView.Populate(mainEvent);

            OwnRankView.Populate(mainEvent);
        }

        private void OnMainEventChanged(object sender, PropertyChangedEventArgs e)
        {
            _Populate(MainEventModel);
        }

        private void OnLeaderboardPageChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new leaderboard page scrolls the rankings back to the start before they are
            // refilled.
            RankingsView.ResetPosition();
            RankingsView.Populate(MainEventModel);
        }

        public void Dispose()
        {
            // Detaches the goal and final-status handlers, so those changes stop repopulating this
            // view once it is hidden.
            if (MainEventModel != null)
            {
                MainEventModel.GoalsChanged -= OnMainEventChanged;
                MainEventModel.FinalStatusChanged -= OnMainEventChanged;
            }
        }

        protected void OnEnable()
        {
            StartCoroutine(UpdateTime());
        }

        protected void OnDisable()
        {
            // StopAllCoroutines ends the UpdateTime loop, and OnEnable starts a new one on the
            // next enable.
            StopAllCoroutines();
        }

        IEnumerator UpdateTime()
        {
            while (true)
            {
                if (MainEventModel != null)
                {
                    // On each tick, an active event shows the model's limited-time text and any
                    // other state shows "Finished " followed by the TimeAgo text of the end time.
                    // Without a model, the label is left unchanged.
                    if (MainEventModel.State == MainEventState.ACTIVE)
                    {
                        LimitedTimeLabel.text = MainEventModel.DisplayLimitedTimeText;
                    }
                    else
                    {
                        LimitedTimeLabel.text = string.Format("Finished {0}",
                            gamedataUtil.DateTimeFormatter.TimeAgo(MainEventModel.EndDateTime));
                    }
                }
                yield return new WaitForSeconds(1);
            }
        }
    }
}
