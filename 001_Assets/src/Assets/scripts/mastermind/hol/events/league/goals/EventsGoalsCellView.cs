/*
 * Renders one goal row in a scroll list and keeps a single selection highlight, shared by all rows
 * through a static field. Selecting a row hides the previous row's highlight, and a row that is
 * disabled, or that starts without being selected, keeps its highlight off.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.leaderboard.view;
using strange.extensions.mediation.impl;
using Logger = mastermind.core.util.Logger;

namespace Assets.scripts.mastermind.hol.events.league.goals
{
    using Assets.scripts.mastermind.UI;

    using UnityEngine;

    public class EventsGoalsCellView : View, IGenericScrollViewCell
    {
        [SerializeField]
        public GameObject CompletedIcon;

        [SerializeField]
        public UILabel GoalTitle;

        [SerializeField]
        public UISprite GoalSelectedBg;

        [SerializeField]
        public UIButton GoalButton;

        internal IMainEventGoal MainEventGoal;

        private static EventsGoalsCellView _activeCell;

        public void Populate<T>(int index, T item) where T : IHolModel
        {
            // The item must be an IMainEventGoal; the cast throws for any other model.
            MainEventGoal = (IMainEventGoal)item;
            var goal = MainEventGoal.Goal;
            // With no Goal object the row counts as not complete, so the completed icon stays
            // hidden.
            bool complete = goal != null && goal.IsClaimable();

            CompletedIcon.SetActive(complete);
            GoalTitle.SetKey(MainEventGoal.StaticGoal.Title);
        }

        public void ShowAsSelected()
        {
            if (_activeCell != null)
            {
                _activeCell.GoalSelectedBg.gameObject.SetActive(false);
            }
            GoalSelectedBg.gameObject.SetActive(true);
            _activeCell = this;
        }

        void OnDisable()
        {
            if (_activeCell == this)
            {
                GoalSelectedBg.gameObject.SetActive(false);
                _activeCell = null;
            }
        }

        protected override void Start()
        {
            base.Start();

            // ShowAsSelected may run before Start, so the highlight is kept when this row is
            // already the selected one.
            if (_activeCell != this)
            {
                GoalSelectedBg.gameObject.SetActive(false);
            }
        }
    }
}
