/*
 * Shows one event goal's detail panel: title, description, progress as a count and a bar, reward
 * icons, and either a Claim or a Show Me button. The shown goal is kept in MainEventGoal. While
 * the panel is enabled, any change to the player's goal list repopulates it; Hide clears the goal,
 * which stops those refreshes.
 */
using System.ComponentModel;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.leaderboard.view;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.events.league.goals
{
    using Assets.scripts.mastermind.hol.common.view;

    using UnityEngine;

    public class EventsGoalsDetailsView : View
    {
        [SerializeField]
        public UILabel QuestStepLabel;

        [SerializeField]
        public UILabel QuestDescriptionLabel;

        [SerializeField]
        public UILabel ProgressLabel;

        [SerializeField]
        public HolProgressBar ProgressBar;

        [SerializeField]
        public UITable RewardsTable;

        [SerializeField]
        public UIButton ClaimButton;

        [SerializeField]
        public UIButton ShowMeButton;

        internal IMainEventGoal MainEventGoal;

        public void Populate(IMainEventGoal mainEventGoal)
        {
            // Activating an inactive panel runs OnEnable at once, which repopulates whatever goal
            // was stored before; the new goal is assigned next and overwrites that result.
            gameObject.SetActive(true);

            MainEventGoal = mainEventGoal;

            var staticGoal = mainEventGoal.StaticGoal;
            var goal = MainEventGoal.Goal;

            bool isClaimable = goal != null && goal.IsClaimable();
            // The count comes from the Goal's TargetQuantity, or is 0 when there is no Goal.
            int currentQuantity = goal != null ? goal.TargetQuantity : 0;

            // Text
            QuestStepLabel.SetKey(staticGoal.DetailTitle);
            QuestDescriptionLabel.SetKey(staticGoal.Description);

            // Progress
            ProgressLabel.text = string.Format("{0}/{1}", currentQuantity, staticGoal.RequirementQuantity);
            // For example, a count of 3 against a requirement of 5 shows "3/5" and fills the bar
            // to 0.6.
            float progressPercent = (float)currentQuantity / (float)staticGoal.RequirementQuantity;

            ProgressBar.SetPercent(progressPercent, false);

            // Buttons
            ClaimButton.gameObject.SetActive(isClaimable);
            // Show Me appears only when the goal cannot be claimed and the count is still below
            // the requirement; at or above it without a claim, neither button shows.
            ShowMeButton.gameObject.SetActive(!isClaimable && currentQuantity < staticGoal.RequirementQuantity);

            // Reward Icons
            WidgetUtil.ClearChildren(RewardsTable.gameObject);
            RewardIconLabelView.AddGoalRewards(RewardsTable, staticGoal);
            RewardsTable.Reposition();
        }

        protected void OnEnable()
        {
            RemoteDataModel.Instance.PlayerGoalListChanged += OnPlayerGoalListChanged;
            OnPlayerGoalListChanged(null, null);
        }

        protected void OnDisable()
        {
            RemoteDataModel.Instance.PlayerGoalListChanged -= OnPlayerGoalListChanged;
        }

        private void OnPlayerGoalListChanged(object sender, PropertyChangedEventArgs e)
        {
            if (MainEventGoal != null)
            {
                Populate(MainEventGoal);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            MainEventGoal = null;
        }
    }
}
