/*
 * Fills in the player's rank, score and metric, plus the event's featured top reward. The reward
 * crate is taken from the first reward tier's featured loot. Only the first loot of type Item is
 * used. That item is kept in CrateItem, which the mediator reads when the reward button is
 * clicked. Its icon is set after its atlas loads.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.gamedata.models.loot;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.events.league.ranking
{
    public class EventsOwnRankView : View
    {
        [SerializeField]
        public UILabel YourRankLabel;
        [SerializeField]
        public UILabel YourScoreLabel;
        [SerializeField]
        public UILabel MetricLabel;
        [SerializeField]
        public UILabel TopRewardLabel;
        [SerializeField]
        public UILabel TopRewardDescription;
        [SerializeField]
        public UISprite TopRewardIcon;
        [SerializeField]
        public UIButton TopRewardButton;
        [SerializeField]
        public UITable RarityTable;

        /// <summary>
        /// Reset on every Populate. Left null when no item loot exists, which hides the icon and
        /// makes the reward button do nothing.
        /// </summary>
        public IStaticItem CrateItem;

        public void Populate(IMainEventDisplayModel mainEvent)
        {
            YourRankLabel.text = mainEvent.DisplayRank;
            YourScoreLabel.text = mainEvent.DisplayScore;
            MetricLabel.SetKey(mainEvent.DisplayMetricName);
            TopRewardLabel.SetKey(mainEvent.FeaturedRewardTitle);
            TopRewardDescription.SetKey(mainEvent.FeaturedRewardDescription);

            // Cleared first so an item from an earlier populate isn't kept when the new event has
            // no item loot.
            CrateItem = null;
            // Only the first entry of AllRewards is checked for featured loot.
            if (mainEvent.AllRewards.Count > 0)
            {
                LoadTopReward(mainEvent.AllRewards[0].GetFeaturedLoot());
            }
            // Runs after LoadTopReward, so the icon shows exactly when an item was found.
            TopRewardIcon.gameObject.SetActive(CrateItem != null);
        }

        void LoadTopReward(List<IStaticLoot> loots)
        {
            if (loots != null && loots.Any())
            {
                foreach (var loot in loots)
                {
                    if (loot.Type == LootType.Item)
                    {
                        CrateItem = StaticDataModel.Instance.Get<IStaticItem>(loot.RewardId);
                        // The atlas arrives through a callback, so the atlas and button sprite may
                        // be set after Populate returns.
                        AtlasLoader.Instance.LoadAtlasForSprite(CrateItem.DisplayIcon,
                            delegate(UIAtlas atlas) {
                                TopRewardIcon.atlas = atlas;
                                TopRewardButton.normalSprite = CrateItem.DisplayIcon;
                            });

                        // Every child of the rarity table is hidden and the table is laid out
                        // again.
                        foreach (Transform t in RarityTable.transform)
                        {
                            t.gameObject.SetActive(false);
                        }
                        RarityTable.Reposition();
                    }

                    // Stops at the first loot that produced an item, so later item loots are
                    // ignored.
                    if (CrateItem != null)
                    {
                        break;
                    }
                }
            }
        }
    }
}
