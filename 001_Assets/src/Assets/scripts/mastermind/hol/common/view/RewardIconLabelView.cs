/*
 * A reusable widget that shows an icon with a quantity label beside it, plus static helpers that
 * fill a UITable with one such widget per reward. Every Populate overload resolves to a sprite and
 * an amount, scales the amount by an optional percent, and ends in RepositionWidget, which fits
 * the icon and lays the label out after it. Loot rewards load their atlas asynchronously through
 * AtlasLoader and apply it via _iconLoadedCallback, which exists only between OnEnable and
 * OnDestroy. Loot widgets also register a tap handler that opens an equipment or item popup, and
 * ResetWidget clears that handler and the remembered loot before each repopulation.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.item;
using Assets.scripts.mastermind.hol.util;
using System;
using System.Collections.Generic;
using UnityEngine;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.gamedata.models.loot;

namespace Assets.scripts.mastermind.hol.common.view
{
    public class RewardIconLabelView : MonoBehaviour
    {
        public const string Prefab = "scenes/common/RewardIconLabelView";
        /// <summary>
        /// These are the bounds AspectFit uses in RepositionWidget. The spacing is the gap between
        /// icon and label, and it is also counted in the root width.
        /// </summary>
        private const int RewardIconMaxWidth = 40;
        private const int RewardIconMaxHeight = 35;
        private const int RewardLabelSpacing = 5;

        [UnityEngine.SerializeField]
        public UISprite RewardIcon;
        [UnityEngine.SerializeField]
        public UILabel RewardLabel;
        [UnityEngine.SerializeField]
        public UIButton RewardButton;
        private IStaticLoot _staticLoot;
        //A callback to reposition icon/text when loot icon is loaded
        private Action<UIAtlas, string> _iconLoadedCallback;
        
        protected void OnEnable()
        {
            // The callback is recreated on each enable. The loot load callbacks invoke it only
            // while it is non-null, so an atlas that arrives after OnDestroy changes nothing.
            _iconLoadedCallback = (atlas, sprite) =>
            {
                RewardIcon.atlas = atlas;
                RewardIcon.spriteName = sprite;
                RepositionWidget();
            };
        }

        protected void OnDestroy()
        {
            _iconLoadedCallback = null;
        }

        public void Populate(string spriteName, long qty, float percent = 1)
        {
            ResetWidget();
            RewardIcon.spriteName = spriteName;
            // A percent nearly equal to 1 shows the amount untouched; otherwise the amount is
            // scaled and truncated, so 150 at 0.5 shows 75 and 7 at 0.5 shows 3. This overload
            // never sets the atlas, so callers showing a sprite from another atlas assign
            // RewardIcon.atlas first, as the resource overload does.
            RewardLabel.text = (MathUtil.NearlyEqualf(percent, 1f) ? qty : (int)(percent * qty)).Format();
            RepositionWidget();
        }

        public void Populate(StaticCurrencyRewardsRef currencyRewardsRef, float percent = 1)
        {
            Populate(currencyRewardsRef.Type, currencyRewardsRef.Amount, percent);
        }

        public void Populate(CurrencyType type, long amount, float percent = 1)
        {
            Populate(type.CurrencyIconName(), amount, percent);
        }

        public void Populate(StaticResourceRewardsRef resourceRewardsRef, float percent = 1)
        {
            var res = resourceRewardsRef.ResourceIconName();
            // ResourceIconName yields a pair: its Key names the atlas, loaded from
            // atlases/Key/Key, and its Value is the sprite name passed on.
            RewardIcon.atlas = Resources.Load<GameObject>(string.Format("atlases/{0}/{0}", res.Key)).GetComponent<UIAtlas>();
            Populate(res.Value, resourceRewardsRef.Amount, percent);
        }

        public void Populate(IStaticLoot loot, float percent = 1)
        {
            ResetWidget();

            var quantity = loot.Quantity;
            // Uses the same percent scaling as the string overload, with an "x" prefix added.
            RewardLabel.text = string.Format("x{0}", ((long)(MathUtil.NearlyEqualf(percent, 1f) ? quantity : (int)(percent * quantity))).Format());
            _staticLoot = loot;

            // Clearing the icon keeps the previous icon from showing while the new atlas loads.
            // Loot types other than Equipment and Item leave the icon blank.
            RewardIcon.atlas = null;
            RewardIcon.spriteName = null;

            if (loot.Type == LootType.Equipment)
            {
                var eq = StaticDataModel.Instance.Get<IStaticEquipment>(loot.RewardId);
                if (eq != null)
                {
                    AtlasLoader.Instance.LoadAtlasForSprite(eq.Icon, (atlas) => { if(_iconLoadedCallback != null) _iconLoadedCallback(atlas, eq.Icon); });
                }

            }
            else if (loot.Type == LootType.Item)
            {
                var item = StaticDataModel.Instance.Get<IStaticItem>(loot.RewardId);
                if (item != null)
                {
                    AtlasLoader.Instance.LoadAtlasForSprite(item.DisplayIcon, (atlas) => { if(_iconLoadedCallback != null) _iconLoadedCallback(atlas, item.DisplayIcon); });
                }
            }

            // ResetWidget removed this handler earlier in the call, so repopulating the same view
            // does not stack duplicate tap handlers.
            EventDelegate.Add(RewardButton.onClick, OnRewardTapped);

            // The first layout uses the label alone; the loaded-atlas callback lays the widget out
            // again once the icon is known.
            RepositionWidget();
        }

        private void OnRewardTapped()
        {
            // An equipment tap builds a PlayerEquipment from the loot for the popup. An item tap
            // looks the item up again. Other loot types do nothing.
            if (_staticLoot != null)
            {
                if (_staticLoot.Type == LootType.Equipment)
                {
                    var playerEquipment = PlayerEquipment.CreateFromStaticLoot(_staticLoot);
                    PopupManager.Instance.LoadEquipmentPopup(playerEquipment);
                }
                else if (_staticLoot.Type == LootType.Item)
                {
                    var item = StaticDataModel.Instance.Get<IStaticItem>(_staticLoot.RewardId);
                    if (item != null)
                    {
                        PopupManager.Instance.LoadItemPopup(item);
                    }
                }
            }
        }

        private void ResetWidget()
        {
            _staticLoot = null;
            EventDelegate.Remove(RewardButton.onClick, OnRewardTapped);
        }

        private void RepositionWidget()
        {
            WidgetUtil.AspectFit(RewardIcon, RewardIconMaxWidth, RewardIconMaxHeight);

            var root = GetComponent<UIWidget>();
            // The icon is centred at half its fitted width so that its left edge sits at 0, and
            // the label starts one spacing past the icon's right edge. For example, a 40-wide icon
            // sits at 20 and the label at 45, and with a 60-wide label the root becomes 105 wide.
            RewardIcon.transform.localPosition = new Vector3(RewardIcon.width * 0.5f, RewardIcon.transform.localPosition.y, RewardIcon.transform.localPosition.z);
            RewardLabel.transform.localPosition = new Vector3(RewardIcon.transform.localPosition.x + RewardIcon.width * 0.5f + RewardLabelSpacing, RewardLabel.transform.localPosition.y, RewardLabel.transform.localPosition.z);
            root.width = RewardIcon.width + RewardLabelSpacing + RewardLabel.width;
        }

        public static void AddCurrencyRewards(UITable rewardsTable, GameObject prefab, List<StaticCurrencyRewardsRef> currencyRewards, float percentage)
        {
            // A null list adds nothing; each reward becomes a new child of the table, scaled by
            // the same percentage.
            if (currencyRewards != null)
            {
                foreach (var cur in currencyRewards)
                {
                    var curIcon = NGUITools.AddChild(rewardsTable.gameObject, prefab).GetComponent<RewardIconLabelView>();
                    curIcon.Populate(cur, percentage);
                }
            }
        }

        
        public static void AddLootRewards(UITable rewardsTable, GameObject prefab, int lootCategoryGroupId, 
            float percentage)
        {
            // Unlike AddGoalRewards, this uses every loot entry in the category, not only the
            // featured ones.
            var lootRewards = StaticLootCategory.GetLootInCategory(lootCategoryGroupId);
           
            if (lootRewards.Count > 0)
            {
                foreach (var loot in lootRewards)
                {
                    var lootRewardView = NGUITools.AddChild(rewardsTable.gameObject, prefab).GetComponent<RewardIconLabelView>();
                    lootRewardView.Populate(loot,percentage);
                }
            }
        }
        
        public static void AddGoalRewards(UITable rewardsTable, IStaticGoal staticGoal)
        {
            // Children are added in a fixed order (currency, resources, featured loot, then VIP
            // XP), all at full amounts.
            var rewardPrefab = Resources.Load<GameObject>(Prefab);
            if (staticGoal.CurrencyRewards != null)
            {
                foreach (var cur in staticGoal.CurrencyRewards)
                {
                    var curIcon = NGUITools.AddChild(rewardsTable.gameObject, rewardPrefab).GetComponent<RewardIconLabelView>();
                    curIcon.Populate(cur);
                }
            }

            if (staticGoal.ResourceRewards != null)
            {
                foreach (var res in staticGoal.ResourceRewards)
                {
                    var resIcon = NGUITools.AddChild(rewardsTable.gameObject, rewardPrefab).GetComponent<RewardIconLabelView>();
                    resIcon.Populate(res);
                }
            }

            var lootItemRewards = StaticLootCategory.GetFeaturedLootInCategory(staticGoal.LootCategoryGroupId);
            foreach (var loot in lootItemRewards)
            {
                var lootIcon = NGUITools.AddChild(rewardsTable.gameObject, rewardPrefab).GetComponent<RewardIconLabelView>();
                lootIcon.Populate(loot);
            }

            if (staticGoal.VipXpReward > 0)
            {
                var vipRewardIcon = NGUITools.AddChild(rewardsTable.gameObject, rewardPrefab).GetComponent<RewardIconLabelView>();
                // The VIP XP entry appears only for a positive amount. Its atlas is assigned
                // before Populate because Populate(string, ...) leaves the icon's atlas unchanged.
                vipRewardIcon.RewardIcon.atlas = Resources.Load<GameObject>("atlases/frontend2/frontend2").GetComponent<UIAtlas>();
                vipRewardIcon.Populate("icon_vip_xp", staticGoal.VipXpReward);
            }
        }
    }
}
