/*
 * Draws one row of an event leaderboard. A row is either a ranked entry or a button for the next
 * or previous page, chosen by its display type. Populate shows one container and hides the other,
 * and it stores the row's data in internal fields for the mediator. The shared static MetricIcon
 * chooses the score icon for every normal row.
 */
using mastermind.core.util;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.common;
using strange.extensions.mediation.impl;
using Assets.Plugins.mastermind.gamedata.models.leaderboard.view;
using mastermind.hol.gamedata.models.leaderboard;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events.league.ranking
{
    public class EventsRankingCellView : View, IGenericScrollViewCell
    {
        [SerializeField]
        public UIWidget ContentContainer;
        [SerializeField]
        public UIWidget GetNextPageContainer;
        [SerializeField]
        public UIButton GetNextPageButton;
        [SerializeField]
        public UILabel GetNextPageButtonLabel;

        [SerializeField]
        public UILabel RankLabel;
        [SerializeField]
        public UILabel NameLabel;
        [SerializeField]
        public UILabel ScoreLabel;
        [SerializeField]
        public UISprite RankIcon;
        [SerializeField]
        public UISprite ScoreIcon;
        [SerializeField]
        public UIButton Button;
        [SerializeField]
        public UITable IconNameTable;

        /// <summary>
        /// Tells the mediator which way to page, Next for forward and anything else for back.
        /// </summary>
        internal LbDisplayRankType DisplayType;
        /// <summary>
        /// Set only for page button rows.
        /// </summary>
        internal LeaderboardPage LeaderboardPage;
        /// <summary>
        /// Set only for normal rows; a field that belongs to the other row type keeps whatever
        /// value it had before.
        /// </summary>
        internal LeaderboardItem LeaderboardItem;
        internal IStaticLeaderboard StaticLeaderboard;

        /// <summary>
        /// Static, so one value applies to every cell. It is read only inside PopulateNormal, so it
        /// must be set before the cells are populated.
        /// </summary>
        public static string MetricIcon = null;

        public void Populate<T>(int index, T item) where T : IHolModel
        {
            // Items that aren't MainEventLeaderboardRank leave the cell unchanged.
            var rank = item as MainEventLeaderboardRank;
            if (rank != null)
            {
                DisplayType = rank.DisplayType;
                StaticLeaderboard = rank.StaticLeaderboard;
                if (rank.DisplayType == LbDisplayRankType.Normal)
                {
                    PopulateNormal(rank);
                }
                else
                {
                    PopulateButtonContent(rank.DisplayType, rank);
                }
            }
        }

        private void PopulateButtonContent(LbDisplayRankType type, MainEventLeaderboardRank lRank)
        {
            LeaderboardPage = lRank.LbPage;
            ContentContainer.gameObject.SetActive(false);

            GetNextPageContainer.gameObject.SetActive(true);

            // The label text comes from a localization key that depends on direction.
            GetNextPageButtonLabel.SetKey(type == LbDisplayRankType.Next ? "NEXT_PAGE_BUTTON" : "PREVIOUS_PAGE_BUTTON");
        }

        private void PopulateNormal(MainEventLeaderboardRank lRank)
        {
            LeaderboardItem = lRank.Item;
            ContentContainer.gameObject.SetActive(true);
            GetNextPageContainer.gameObject.SetActive(false);

            // Example: rank 7 shows as "7.".
            RankLabel.text = string.Format("{0}.", LeaderboardItem.Rank);
            if (lRank.IsMe)
            {
                // The player's own row gets NGUI color markup in front of the name.
                NameLabel.text = string.Format("[00FF00]{0}", LeaderboardItem.DisplayEntityName);
            }
            else
            {
                NameLabel.text = LeaderboardItem.DisplayEntityName;
            }

            ScoreLabel.text = NumberFormatter.Format(LeaderboardItem.Score);

            // The rank icon is always hidden, and the table is laid out again so the name closes
            // the gap.
            RankIcon.gameObject.SetActive(false);
            IconNameTable.Reposition();

            // Only "trophy" and "gold" show a score icon, each with its own sprite. "chestrare",
            // "skull", null and any other value hide it.
            if (MetricIcon == "trophy")
            {
                ScoreIcon.gameObject.SetActive(true);
                ScoreIcon.spriteName = "trophy_icon_gold";
            }
            else if (MetricIcon == "chestrare")
            {
                ScoreIcon.gameObject.SetActive(false);
            }
            else if (MetricIcon == "skull")
            {
                ScoreIcon.gameObject.SetActive(false);
            }            
            else if (MetricIcon == "gold")
            {
                ScoreIcon.gameObject.SetActive(true);                
                ScoreIcon.spriteName = "icon_coin_small";
            }
            else
            {
                ScoreIcon.gameObject.SetActive(false);
            }
        }
    }
}
