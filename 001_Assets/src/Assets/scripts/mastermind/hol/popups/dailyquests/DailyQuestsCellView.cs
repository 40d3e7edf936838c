/*
 * Row view for one daily quest. PopulateGoal stores the goal for the mediator, sets the title and
 * icon, and shows either Claim or View depending on IsClaimable. It then rebuilds the reward icons
 * and shows progress as a count and a bar.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using mastermind.hol.gamedata.models.goal;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.common.view;

namespace Assets.scripts.mastermind.hol.popups.dailyquests
{
    public class DailyQuestsCellView : View
    {
        public const string Prefab = "scenes/popups/DailyQuestsCellView";

        [SerializeField]
        public UILabel TitleLabel;

        [SerializeField]
        public UIButton ClaimButton;

        [SerializeField]
        public UIButton ViewButton;

        [SerializeField]
        public Assets.scripts.mastermind.UI.MMAsyncSprite GoalSprite;

        [SerializeField]
        public UITable RewardTable;

        [SerializeField]
        public UILabel ProgressLabel;

        [SerializeField]
        public HolProgressBar ProgressBar;

        /// <summary>
        /// Read by DailyQuestsCellMediator when a button is tapped, and null until PopulateGoal
        /// runs.
        /// </summary>
        internal PlayerGoal PlayerGoal { get; set; }

        public void PopulateGoal (PlayerGoal playerGoal)
        {
            PlayerGoal = playerGoal;

            TitleLabel.SetKey (playerGoal.StaticGoal.DisplayName);
            GoalSprite.PopulateAsyncSprite (playerGoal.StaticGoal.HomeIcon);

            if (playerGoal.IsClaimable())
            {
                ClaimButton.gameObject.SetActive (true);
                ViewButton.gameObject.SetActive (false);
            }
            else
            {
                ClaimButton.gameObject.SetActive (false);
                ViewButton.gameObject.SetActive (true);
            }

            // Old reward children are removed first, so populating a cell again does not stack
            // rewards. Reposition then lays out the new ones.
            RewardTable.gameObject.ClearChildren ();
            RewardIconLabelView.AddGoalRewards (RewardTable, playerGoal.StaticGoal);
            RewardTable.Reposition ();

            var targetQuantity = playerGoal.TargetQuantity;
            // Float division gives the bar fraction. For example, 3 of a requirement of 5 gives
            // 0.6 and the label "3/5". Nothing here clamps the value, so a quantity above the
            // requirement passes more than 1 to SetPercent.
            var percent = (float)targetQuantity / (float)playerGoal.StaticGoal.RequirementQuantity;

            ProgressLabel.text = string.Format ("{0}/{1}", targetQuantity, playerGoal.StaticGoal.RequirementQuantity);
            ProgressBar.SetPercent (percent, false);
        }
    }
}
