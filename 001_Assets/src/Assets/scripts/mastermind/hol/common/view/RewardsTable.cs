/*
 * Fills a UITable with reward widgets for one main event reward, each built from the shared
 * RewardIconLabelView prefab. Populate clears the existing children first, so each call replaces
 * the previous rewards rather than appending to them.
 */
using Assets.scripts.mastermind.hol.util;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.gamedata.models.loot;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.common.view
{
    public class RewardsTable : MonoBehaviour
    {
        [SerializeField]
        public UITable Table;

        public void Populate(IMainEventReward reward)
        {
            WidgetUtil.ClearChildren(Table.gameObject);
            var rewardPrefab = Resources.Load<GameObject>(RewardIconLabelView.Prefab);

            // Currencies are added in this fixed order, each only when its amount is positive,
            // followed by the featured loot.
            AddCurrencyReward(CurrencyType.Coin, reward, rewardPrefab);
            AddCurrencyReward(CurrencyType.Gem, reward, rewardPrefab);
            AddCurrencyReward(CurrencyType.Stone, reward, rewardPrefab);
            AddCurrencyReward(CurrencyType.Dust, reward, rewardPrefab);

            foreach (var loot in reward.GetFeaturedLoot())
            {
                var lootIcon = NGUITools.AddChild(Table.gameObject, rewardPrefab).GetComponent<RewardIconLabelView>();
                lootIcon.Populate(loot);
            }

            Table.Reposition();
        }

        protected void OnEnable()
        {
            // The table is repositioned at the end of Populate and again each time this object is
            // enabled.
            Table.Reposition();
        }

        private void AddCurrencyReward(CurrencyType type, IMainEventReward reward, GameObject rewardPrefab)
        {
            var currency = reward.GetCurrencyReward(type);
            if (currency > 0)
            {
                var curIcon = NGUITools.AddChild(Table.gameObject, rewardPrefab).GetComponent<RewardIconLabelView>();
                curIcon.Populate(type, currency);
            }
        }
    }
}
