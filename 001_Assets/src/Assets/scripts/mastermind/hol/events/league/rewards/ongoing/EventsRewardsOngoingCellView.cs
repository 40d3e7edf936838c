/*
 * Draws one reward tier row in the ongoing rewards list, with its name, rank range and reward
 * table.
 */
using mastermind.hol.gamedata.models.common;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.common.view;
using mastermind.hol.gamedata.models.leaderboard.view;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events.league.rewards.ongoing
{
    public class EventsRewardsOngoingCellView : View, IGenericScrollViewCell
    {
        [SerializeField]
        public UILabel RankLabel;
        [SerializeField]
        public UILabel NameLabel;
        [SerializeField]
        public RewardsTable RewardTable;

        /// <summary>
        /// The tier shown by this row, taken from the item passed to Populate.
        /// </summary>
        internal IMainEventReward Reward;

        public void Populate<T>(int index, T item) where T : IHolModel
        {
            Reward = item as IMainEventReward;

            NameLabel.text = Reward.DisplayName;
            // Example: ranks 1 to 3 show "1-3", and a tier of only rank 5 shows "5".
            if (Reward.MinRank != Reward.MaxRank)
            {
                RankLabel.text = string.Format("{0}-{1}", Reward.MinRank, Reward.MaxRank);
            }
            else
            {
                RankLabel.text = Reward.MinRank.ToString();
            }

            RewardTable.Populate(Reward);
        }
    }
}
