/*
 * Shows the reward tier that the player's final rank falls into, and the claim button for it.
 * Populate moves the FinalStatusChanged subscription to the given model, so status changes
 * repopulate the view. The matched reward and the model stay in internal fields that the claim
 * mediator reads.
 */
using System.ComponentModel;
using Assets.scripts.mastermind.hol.common.view;
using mastermind.hol.gamedata.models.leaderboard.view;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events.league.rewards.final
{
    public class EventsRewardsFinalView : View
    {
        [SerializeField]
        public UILabel RewardsHeader;
        [SerializeField]
        public RewardsTable RewardsTable;
        [SerializeField]
        public UIButton ClaimRewardsButton;

        /// <summary>
        /// Read by the mediator when claiming; also the model whose FinalStatusChanged handler is
        /// attached.
        /// </summary>
        internal IMainEventDisplayModel MainEvent;
        internal IMainEventReward Reward;

        public void Populate(IMainEventDisplayModel mainEvent)
        {
            if (MainEvent != null)
            {
                MainEvent.FinalStatusChanged -= OnFinalStatusChanged;
            }
            MainEvent = mainEvent;
            // The previous model's handler is removed first, so calling Populate again with the
            // same model leaves only one handler attached.
            MainEvent.FinalStatusChanged += OnFinalStatusChanged;

            Reward = null;
            // Ranges include both ends, and there's no break, so the last matching tier wins.
            // Example: rank 5 with tiers 1-10 and 4-6 picks 4-6. If no tier matches, Reward stays
            // null and the rewards section is hidden.
            foreach (var reward in mainEvent.AllRewards)
            {
                if (reward.MinRank <= mainEvent.Rank && reward.MaxRank >= mainEvent.Rank)
                {
                    Reward = reward;
                }
            }

            var show = Reward != null;
            RewardsHeader.gameObject.SetActive(show);
            RewardsTable.gameObject.SetActive(show);
            if (show)
            {
                RewardsTable.Populate(Reward);
            }

            // The claim button needs both a matched tier and rewards that are still available.
            ClaimRewardsButton.gameObject.SetActive(show && mainEvent.HasLbRewardsAvailable());
        }

        void OnFinalStatusChanged(object sender, PropertyChangedEventArgs e)
        {
            Populate(MainEvent);
        }
    }
}
