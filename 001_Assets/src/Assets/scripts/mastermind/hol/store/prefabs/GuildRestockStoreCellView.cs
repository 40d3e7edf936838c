/*
 * Turns a store cell into a guild restock upgrade. In place of a price, it shows what the next
 * rank gains and what that rank costs. Populate runs the base fill, forces the more-info button on
 * and sets the new marker from notifications. It then writes the restock description and the cost.
 * OnGuildStoreChanged reruns the level, description and cost when guild data changes. Each step
 * reads the current rank from GuildStore.PlayerItemRanks and the next rank from the item, and a
 * null next rank counts as fully upgraded.
 */
using System;
using System.ComponentModel;
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.util;
using mastermind.hol.popups;
using mastermind.hol.store;

namespace Assets.scripts.mastermind.hol.store.prefabs
{
    public class GuildRestockStoreCellView : StoreCellViewBase
    {
        
        public override void Populate(IStaticItem item)
        {
            base.Populate(item);
            StoreCellCommon.MoreInfoButton.gameObject.SetActive(true);
            StoreCellCommon.NewLabel.gameObject.SetActive(InAppNotificationManager.StoreGuildRestockNewItems.IsNew(Item));

            PopulateRestockDescription();
            RefreshGuildItemCount();
        }

        /// <summary>
        /// Overwrites the description the base wrote. An item without a rank keeps the base text.
        /// With no next rank the max-level key shows, and at current rank 0 the text is empty.
        /// Otherwise an enchant shows its power gain and any other item shows its gold cost saving.
        /// </summary>
        private void PopulateRestockDescription()
        {
            if(Item.HasRank())
            {
                IStaticItemUpgradeRank currentUpgradeRank = Item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks);
                IStaticItemUpgradeRank nextUpgradeRank = Item.GetNextUpgradeRank();

                if(nextUpgradeRank == null)
                {
                    StoreCellCommon.DescriptionLabel.SetKey("GUILD_RESTOCK_MAX_LEVEL");
                    return;
                }
                else if(currentUpgradeRank.Rank == 0)
                {
                    StoreCellCommon.DescriptionLabel.SetKey(string.Empty);
                    return;
                }
                
                if(Item.Type == ItemType.Enchant)
                {
                    if(Item.Affixes != null && Item.Affixes.Count > 0 && Item.Affixes[0].StaticAffixIds.Count > 0)
                    {
                        // Both affixes use the same first static affix id at the current and next
                        // levels, so only the level differs. For example, a formula value of 10
                        // now and 15 next displays 5.
                        var previousAffix = new LeveledAffix(Item.Affixes[0].StaticAffixIds[0], currentUpgradeRank.Level, new StaticAffixGroup(), null);
                        var nextAffix = new LeveledAffix(Item.Affixes[0].StaticAffixIds[0], nextUpgradeRank.Level, new StaticAffixGroup(), null);

                        var previousAffixValue = ExpressionUtil.Parse(previousAffix.StaticAffix.DescriptionFormulae[0], previousAffix.DescriptionTokenMap);
                        var nextAffixValue = ExpressionUtil.Parse(nextAffix.StaticAffix.DescriptionFormulae[0], nextAffix.DescriptionTokenMap);

                        StoreCellCommon.DescriptionLabel.SetKey("GUILD_RESTOCK_NEXT_POWER", NumberFormatter.Format(nextAffixValue - previousAffixValue));
                    }
                    else
                    {
                        // The description set earlier in this call is left in place, and only an
                        // error is logged.
                        Logger.Error("Error finding affixes on enchant item {0}", Item);
                    }
                }
                else
                {
                    var previousCost = Item.GetCost(CurrencyType.Gold, currentUpgradeRank);
                    var nextCost = Item.GetCost(CurrencyType.Gold, nextUpgradeRank);

                    // The percent drop in gold cost between ranks: a cost of 200 now and 150 next
                    // gives (50/200)*100 = 25. The result is rounded to a whole number. The float
                    // cast keeps the division from truncating.
                    var percentSavings = ((previousCost - nextCost) / (float)previousCost) * 100f;

                    StoreCellCommon.DescriptionLabel.SetKey("GUILD_RESTOCK_NEXT_COST", NumberFormatter.Format((int)MathUtil.Round(percentSavings, 0)));
                }
            }
        }

        /// <summary>
        /// The default arguments let this run as a PropertyChanged handler or be called directly
        /// with no arguments.
        /// </summary>
        public void OnGuildStoreChanged(object sender = null, PropertyChangedEventArgs propertyChangedEventArgs = null)
        {
            RefreshLevel();
            PopulateRestockDescription();
            RefreshGuildItemCount();
        }
        /// <summary>
        /// At rank above 0 with a next rank, the label shows the upgrade target, so rank 2 shows
        /// the upgrade label with 3. At max rank it shows the current level, and at rank 0 the
        /// unlock text.
        /// </summary>
        public override void RefreshLevel()
        {
            bool hasGuildStoreCost = Item.HasGuildStoreCost() && Item.HasRank();
            StoreCellCommon.ItemLevelLabel.gameObject.SetActive(hasGuildStoreCost);
            if(hasGuildStoreCost)
            {
                int level = Item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks).Rank;
                if(level > 0)
                {
                    if(Item.GetNextUpgradeRank() != null) // show restock upgrade level
                    {
                        StoreCellCommon.ItemLevelLabel.text = String.Format(LocalizationModel.Instance.Get("GUILD_RESTOCK_UPGRADE"), NumberFormatter.Format(level + 1));
                    }
                    else
                    {
                        StoreCellCommon.ItemLevelLabel.text = String.Format(LocalizationModel.Instance.Get("LEVEL_LABEL"), NumberFormatter.Format(level));
                    }
                }
                else
                {
                    StoreCellCommon.ItemLevelLabel.text = LocalizationModel.Instance.Get("GUILD_RESTOCK_UNLOCK");
                }

            }
        }

        /// <summary>
        /// The cost and currency icon show only while a next rank exists, and are hidden at max
        /// rank. Items without a rank leave both untouched.
        /// </summary>
        protected void RefreshGuildItemCount()
        {
            if(Item.HasRank())
            {
                if(Item.GetNextUpgradeRank() != null)
                {
                    StoreCellCommon.CostLabel.text = NumberFormatter.Format(Item.GetGuildRestockCost());
                    CurrencyIcon.gameObject.SetActive(true);
                }
                else
                {
                    StoreCellCommon.CostLabel.text = string.Empty;
                    CurrencyIcon.gameObject.SetActive(false);
                }
            }
        }
    }
}
