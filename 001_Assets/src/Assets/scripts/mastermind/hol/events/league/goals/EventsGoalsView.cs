/*
 * Shows an event's goals in a scrolling list next to a details panel, and keeps both in step with
 * the model. Populate moves the GoalsChanged subscription from the previous model to the new one,
 * so each change calls Populate again with the same model. The scroll position and the selected
 * goal are reset only when the event is new or its MenuId differs. Otherwise the details are reset
 * only when the goal they show has left the list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.leaderboard.view;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events.league.goals
{
    public class EventsGoalsView : GenericScrollView<EventsGoalsCellView, IMainEventGoal>
    {
        [SerializeField]
        public EventsGoalsDetailsView DetailsView;
        [SerializeField]
        public UILabel AllClaimedLabel;

        /// <summary>
        /// Model currently shown; Populate keeps at most one GoalsChanged handler attached to it.
        /// </summary>
        private IMainEventDisplayModel _mainEvent;

        public void Populate(IMainEventDisplayModel mainEvent)
        {
            if (_mainEvent != null)
            {
                _mainEvent.GoalsChanged -= OnPlayerGoalListChanged;
            }
            // True when there was no previous model or the MenuId changed; a refresh of the same
            // model from OnPlayerGoalListChanged gives false here.
            var isSameEvent = _mainEvent == null || _mainEvent.MenuId != mainEvent.MenuId;
            _mainEvent = mainEvent;
            _mainEvent.GoalsChanged += OnPlayerGoalListChanged;

            var goals = mainEvent.Goals;
            Populate(goals);
            // The label appears only when the goal list is empty.
            AllClaimedLabel.gameObject.SetActive(!goals.Any());

            if (isSameEvent)
            {
                ScrollView.ResetPosition();
            }

            // Example: details show goal G, and a refresh drops G from the list, so this is true
            // and the details jump to the first goal, or hide if none remain.
            var shouldResetDetails = DetailsView.MainEventGoal != null &&
                !goals.Contains(DetailsView.MainEventGoal);
            if (isSameEvent || shouldResetDetails)
            {
                if (goals.Any())
                {
                    CellViews[0].ShowAsSelected();
                    DetailsView.Populate(goals[0]);
                }
                else
                {
                    DetailsView.Hide();
                }
            }
        }

        private void OnPlayerGoalListChanged(object sender, PropertyChangedEventArgs e)
        {
            Populate(_mainEvent);
        }
    }
}
