/*
 * Keeps the home screen's daily-reward widgets in step with the player's goals. While active, it
 * listens for goal list changes, and on each change it picks one goal per home display order and
 * hands those goals to the view. A group with one goal shows that goal. A larger group shows its
 * first claimable goal, or otherwise the goal with the smallest
 * TimeSpanWithinCurrentRecurringInterval in hours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.home
{
    public class HomeMediator : Mediator
    {
        [Inject] public HomeView View { get; set; }
        [Inject] public IRemoteDataModel RemoteDataModel { get; set; }
        /// <summary>
        /// The last goal list shown. Each new list is compared with it, and rebuilding the widgets
        /// is skipped when nothing changed.
        /// </summary>
        private List<PlayerGoal> _dailyRewardGoals;

        protected override void OnActivate()
        {
            base.OnActivate();
            RemoteDataModel.PlayerGoalListChanged += OnPlayerGoalListChanged;
            // Calls the handler once right away so the widgets are built on activation without
            // waiting for a change event; the handler ignores sender and args.
            OnPlayerGoalListChanged(null, null);
        }
        
        protected override void OnDeactivate()
        {
            RemoteDataModel.PlayerGoalListChanged -= OnPlayerGoalListChanged;
            base.OnDeactivate();
        }

        private void OnPlayerGoalListChanged(object sender, EventArgs args)
        {
            var playerGoals = RemoteDataModel.PlayerGoalList.GetDailyRewardGoals();
            if (PlayerGoalList.IsListUptoDate(playerGoals, _dailyRewardGoals))
            {
                return;
            }
            _dailyRewardGoals = playerGoals;

            // Example: goals a, b and c with display orders 1, 2 and 2 form two groups, 1 with a
            // and 2 with b and c. Group 1 shows a, and group 2 shows b or c as chosen below.
            var widgetConfigsGroupedByDisplayOrder = new Dictionary<int, List<PlayerGoal>>();
            foreach (var playerGoal in _dailyRewardGoals)
            {
                var displayOrder = playerGoal.StaticGoal.HomeDisplayOrder;
                if (!widgetConfigsGroupedByDisplayOrder.ContainsKey(displayOrder))
                    widgetConfigsGroupedByDisplayOrder[displayOrder] = new List<PlayerGoal>();
                widgetConfigsGroupedByDisplayOrder[displayOrder].Add(playerGoal);
            }
            var goalsToDisplay = new List<PlayerGoal>();
            foreach (var item in widgetConfigsGroupedByDisplayOrder)
            {
                var goals = widgetConfigsGroupedByDisplayOrder[item.Key];
                if (goals.Count == 1)
                {
                    goalsToDisplay.Add(goals[0]);
                }
                else if (goals.Count > 1)
                {
                    // Goals are checked in list order, so the first claimable one in a group is
                    // shown.
                    var isGoalClaimable = false;
                    foreach (var goal in goals)
                    {
                        if (goal.IsClaimable())
                        {
                            goalsToDisplay.Add(goal);
                            isGoalClaimable = true;
                            break;
                        }
                    }
                    if (!isGoalClaimable)
                    {
                        // OrderBy is stable, so among goals with equal hour values the one earlier
                        // in the list is shown.
                        goals = goals
                            .OrderBy(x => x.StaticGoal.TimeSpanWithinCurrentRecurringInterval(MmDateTime.Now).TotalHours)
                            .ToList();
                        goalsToDisplay.Add(goals[0]);
                    }
                }
            }
            // The order of the selected goals does not matter here, because the view sorts them by
            // display order itself.
            View.PopulateDailyRewardGoals(goalsToDisplay);
        }
    }
}
