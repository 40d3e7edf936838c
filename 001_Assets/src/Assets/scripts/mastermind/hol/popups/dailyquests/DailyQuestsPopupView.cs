/*
 * Popup view that lists unclaimed daily quests as cells and shows a countdown to the end of the
 * current recurring interval. PopulateGoalForTimer restarts a coroutine that polls every 0.1
 * seconds. When the remaining time goes up, the interval has rolled over, so the coroutine fires
 * RefreshGoalsSignal once and stops. The mediator then fetches goals and repopulates, which starts
 * the timer again.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.scripts.mastermind.hol.util;
using mastermind.hol.gamedata.models.goal;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.util;
using System;
using System.Collections;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.popups.dailyquests
{
    public class DailyQuestsPopupView : Assets.scripts.mastermind.UI.PopupView
    {
        [SerializeField]
        public UITable GoalTable;

        [SerializeField]
        public UILabel TimerLabel;

        [SerializeField]
        public GameObject CellPrefab;

        [SerializeField]
        public UILabel QuestsCompleteLabel;

        /// <summary>
        /// Listened to by DailyQuestsPopupMediator, which requests new goals when it fires.
        /// </summary>
        internal Signal RefreshGoalsSignal = new Signal ();
        /// <summary>
        /// Remaining time from the previous poll. It is null before the first poll and after a
        /// rollover, so a first reading is never mistaken for a rollover.
        /// </summary>
        TimeSpan? _lastTimeRemaining = null;

        public void PopulateGoalForTimer (IStaticGoal timerGoal, bool showTimer)
        {
            // Stops any earlier timer so only one polling loop runs. This also stops any other
            // coroutine started on this component.
            StopAllCoroutines ();
            if (timerGoal != null)
            {
                // The coroutine runs even while the label is hidden, so a rollover is still
                // detected.
                TimerLabel.gameObject.SetActive (showTimer);
                StartCoroutine (RefreshTimer (timerGoal));
            }
            else
            {
                TimerLabel.gameObject.SetActive (false);
            }
        }

        IEnumerator RefreshTimer (IStaticGoal timerGoal)
        {
            while (true)
            {
                var timeRemainingInInterval = timerGoal.TimeSpanWithinCurrentRecurringInterval (MmDateTime.Now);
                // Remaining time should only shrink. A reading of 1 second followed by 23:59:59
                // means a new interval began.
                if (_lastTimeRemaining != null && _lastTimeRemaining.Value < timeRemainingInInterval)
                {
                    _lastTimeRemaining = null;
                    RefreshGoalsSignal.Dispatch ();
                    yield break;
                }
                _lastTimeRemaining = timeRemainingInInterval;

                if (TimerLabel.gameObject.activeSelf)
                {
                    TimerLabel.text = DateTimeFormatter.FormatTimeSpan (timeRemainingInInterval, true);
                }
                yield return new WaitForSeconds (0.1f);
            }
        }

        public void PopulateDailyQuests (List<PlayerGoal> playerGoals)
        {
            // Existing cells are destroyed before new ones are added from CellPrefab.
            GoalTable.gameObject.ClearChildren ();

            if (playerGoals.Count > 0)
            {
                QuestsCompleteLabel.gameObject.SetActive (false);

                foreach (var playerGoal in playerGoals)
                {
                    var go = NGUITools.AddChild (GoalTable.gameObject, CellPrefab);
                    var cellView = go.GetComponent<DailyQuestsCellView> ();
                    cellView.PopulateGoal (playerGoal);
                }
            }
            else
            {
                QuestsCompleteLabel.gameObject.SetActive (true);
            }

            // Runs on both branches so the table lays out whatever children it now has.
            GoalTable.Reposition ();
        }
    }
}
