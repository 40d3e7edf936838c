/*
 * Mediator for the daily quests popup that rebuilds the popup from the player's daily-quest goals
 * whenever the remote goal list changes. It asks for fresh goals when the view's timer reports a
 * new interval or when the claimed goals look out of date. It subscribes on register, runs the
 * handler once at once so the popup is filled on open, and unsubscribes on removal.
 */
using strange.extensions.mediation.impl;
using mastermind.hol.main;
using mastermind.hol.gamedata.models.goal;
using mastermind.core.util;
using System.Linq;
using mastermind.hol.gamedata.models;
using System;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.popups.dailyquests
{
    public class DailyQuestsPopupMediator : Mediator
    {
        [Inject]
        public DailyQuestsPopupView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IStaticDataModel StaticDataModel { get; set; }

        [Inject]
        public GetDailyGoalsSignal GetDailyGoalsSignal { get; set; }

        public override void OnRegister ()
        {
            base.OnRegister ();

            View.RefreshGoalsSignal.AddListener (OnRefreshGoals);
            RemoteDataModel.PlayerGoalListChanged += OnPlayerGoalListChanged;

            // The handler never reads its arguments, so nulls are enough here.
            OnPlayerGoalListChanged (null, null);
        }

        public override void OnRemove ()
        {
            View.RefreshGoalsSignal.RemoveListener (OnRefreshGoals);
            RemoteDataModel.PlayerGoalListChanged -= OnPlayerGoalListChanged;

            base.OnRemove ();
        }

        void OnPlayerGoalListChanged (object sender, EventArgs args)
        {
            var goals = RemoteDataModel.PlayerGoalList.GetDailyQuestGoals ();
            // Only unclaimed goals become cells. When the list is empty, the view shows its
            // completed label instead.
            var currentGoals = goals.Where(x => !x.RewardClaimed).ToList ();
            // The timer uses the first goal of the whole list, claimed or not, so the countdown
            // keeps running after every goal is claimed. showTimer only hides the label when
            // nothing is left.
            var firstGoal = (goals.Count > 0) ? goals [0].StaticGoal : null;
            View.PopulateGoalForTimer(firstGoal, currentGoals.Count > 0);
            View.PopulateDailyQuests (currentGoals);

            var recentlyClaimedGoals = goals.Where (x => x.RewardClaimed).ToList ();
            // Only the first claimed goal is checked. If it was claimed before its goal's start
            // date, the list is treated as out of date and new goals are requested.
            if (recentlyClaimedGoals.Count > 0 && recentlyClaimedGoals[0].TimeClaimed < recentlyClaimedGoals[0].StaticGoal.GetStartDate().UnixTime)
            {
                GetDailyGoalsSignal.Dispatch ();
            }
        }

        void OnRefreshGoals ()
        {
            GetDailyGoalsSignal.Dispatch ();
        }
    }
}
