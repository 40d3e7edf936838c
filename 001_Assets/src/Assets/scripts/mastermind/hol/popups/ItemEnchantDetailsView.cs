/*
 * Lists an item's upgrade ranks as styled labels in a table. The item's upgrade rank group is read
 * from static data, and rank 0 is skipped. Enchant items get one line per affix id for each rank,
 * with the affix levelled to that rank. Other items get one line per rank with the shard cost.
 * Every line is styled by comparing its rank with the player's current rank for the item.
 */
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.goal;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups
{
    public class ItemEnchantDetailsView : PopupView
    {
        [SerializeField] public UITable Table;
        [SerializeField] public UILabel Prefab;

        public void Populate(IStaticItem staticItem)
        {
            // The player's current rank for this item, from the guild store's item ranks; each
            // row's style compares against it.
            var playerRank = staticItem.GetUpgradeRank(GuildStore.PlayerItemRanks);

            var allRanks = StaticDataModel.Instance.GetWhere<IStaticItemUpgradeRank>(x => x.GroupId == staticItem.UpgradeRankGroupId);
            foreach (var upgradeRank in allRanks)
            {
                // Rank 0 gets no row.
                if (upgradeRank.Rank == 0)
                {
                    continue;
                }

                if (staticItem.IsEnchant())
                {
                    foreach (var affixGroup in staticItem.Affixes)
                    {
                        foreach (var staticAffixId in affixGroup.StaticAffixIds)
                        {
                            // Each affix id gets its own row. Two affix groups with three ids each
                            // give six rows per rank.
                            var leveledAffix = new LeveledAffix(staticAffixId, upgradeRank.Level, affixGroup);
                            CreateLabel(string.Format(LocalizationModel.Instance.Get("ENCHANT_DETAILS_LABEL"), upgradeRank.Rank, leveledAffix.GetDisplayDescription()), HolLabelStyle.EnchantRankLabelStyle(upgradeRank.Rank, playerRank));
                        }
                    }
                }
                else
                {
                    CreateLabel(string.Format(LocalizationModel.Instance.Get("GUILD_RESTOCK_MOREINFO_ITEM"), upgradeRank.Rank, staticItem.GetCost(CurrencyType.Shards, upgradeRank)), HolLabelStyle.EnchantRankLabelStyle(upgradeRank.Rank, playerRank));
                }
            }

            // Repositioned once after all rows are added. Rows are added to whatever the table
            // already holds.
            this.Table.Reposition();
        }

        /// <summary>
        /// Clones the Prefab label under the table and activates the copy, so the prefab itself can
        /// stay inactive as a template. It then sets the text and the style name through the copy's
        /// MMStyledComponent.
        /// </summary>
        private void CreateLabel(string displayDescription, string labelStyle)
        {
            var emptyLabel = NGUITools.AddChild(this.Table.gameObject, this.Prefab.gameObject);
            emptyLabel.SetActive(true);

            var label = emptyLabel.GetComponent<UILabel>();
            label.text = displayDescription;

            var styledComponent = emptyLabel.GetComponent<Assets.scripts.mastermind.UI.MMStyledComponent>();
            styledComponent.LabelStyle = labelStyle;
        }
    }
}
