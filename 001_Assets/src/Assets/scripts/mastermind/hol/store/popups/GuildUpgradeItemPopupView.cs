/*
 * Fills the guild upgrade popup for one item by comparing its current rank with the next rank.
 * With no next rank, it hides the current description and the buy button. At rank 0 it shows the
 * locked layout with unlock header and button text. Otherwise it fills the current and next
 * descriptions. Enchant items describe their first affix at each rank's level, other items their
 * guild points price at each rank, and the icon is assigned once its atlas loads.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.property;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.UI;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.store.popups
{
    public class GuildUpgradeItemPopupView : PopupView 
    {
        [SerializeField] public UILabel HeaderLabel;
        [SerializeField] public UISprite Icon;
        [SerializeField] public UILabel NameLabel;
        [SerializeField] public UILabel CurrentDescLabel;
        [SerializeField] public UILabel NextDescLabel;
        [SerializeField] public UILabel LockedDescLabel;
        [SerializeField] public UIButton BuyButton;
        [SerializeField] public UILabel ButtonNameLabel;
        [SerializeField] public UILabel ButtonCostLabel;

        /// <summary>
        /// Set by Populate and read by the mediator when the buy button is clicked.
        /// </summary>
        internal IStaticItem Item;

        public void Populate(IStaticItem item)
        {
            Item = item;
            NameLabel.SetKey(item.DisplayName);
            var rank = item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks);
            var nextRank = item.GetNextUpgradeRank();
            // Hidden up front and shown again only in the locked branch.
            LockedDescLabel.gameObject.SetActive(false);

            // A null next rank means no further upgrade exists, so the buy button is hidden.
            if (nextRank == null) // Max level 
            {
                CurrentDescLabel.text = LocalizationModel.Instance.Get("ENHANCE_AT_MAX_LEVEL");
                CurrentDescLabel.gameObject.SetActive(false);
                BuyButton.gameObject.SetActive(false);
            }
            else
            {
                // The button shows the upgrade cost stored on the current rank, which is the price
                // of moving to the next one.
                ButtonCostLabel.text = NumberFormatter.Format(item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks).UpgradeCost.Amount);

                // Rank 0 hides both descriptions and shows only the locked label, which receives
                // the next rank's text below.
                if (rank.Rank == 0) // Locked state
                {
                    CurrentDescLabel.gameObject.SetActive(false);
                    NextDescLabel.gameObject.SetActive(false);
                    LockedDescLabel.gameObject.SetActive(true);
                    HeaderLabel.SetKey("UPGRADE_LEVEL0_ITEM_HEADER");
                    ButtonNameLabel.SetKey("UNLOCK_BUTTON");
                }

                if (item.IsEnchant())
                {
                    // Requires Affixes[0].StaticAffixIds[0] to exist. Both affixes share that id
                    // and differ only by the rank's level.
                    var leveledAffix = new LeveledAffix(item.Affixes[0].StaticAffixIds[0], rank.Level, item.Affixes[0]);
                    var nextLeveledAffix = new LeveledAffix(item.Affixes[0].StaticAffixIds[0], nextRank.Level, item.Affixes[0]);
                    CurrentDescLabel.text = string.Format(LocalizationModel.Instance.Get("ENCHANT_DETAILS_LABEL"), rank.Rank, leveledAffix.GetDisplayDescription());
                    var message = string.Format(LocalizationModel.Instance.Get("ENCHANT_DETAILS_LABEL"), nextRank.Rank, nextLeveledAffix.GetDisplayDescription());
                    // One message feeds both labels, so the next-rank text appears whether the
                    // locked or the normal layout is visible.
                    LockedDescLabel.text = message;
                    NextDescLabel.text = message;
                }
                else
                {
                    // For example, rank 2 with next rank 3 gives two lines, each with its rank
                    // number and the guild points cost at that rank.
                    CurrentDescLabel.text = string.Format(LocalizationModel.Instance.Get("GUILD_RESTOCK_MOREINFO_ITEM"), rank.Rank, item.GetCost(CurrencyType.GuildPoints, rank));
                    var message = string.Format(LocalizationModel.Instance.Get("GUILD_RESTOCK_MOREINFO_ITEM"), nextRank.Rank, item.GetCost(CurrencyType.GuildPoints, nextRank));
                    LockedDescLabel.text = message;
                    NextDescLabel.text = message;
                }
            }
            
            
            // Loading is asynchronous; the sprite name is set only after the atlas arrives.
            AtlasLoader.Instance.LoadAtlasForSprite(item.DisplayIcon,
                (atlas) =>
                {
                    Icon.atlas = atlas;
                    Icon.spriteName = item.DisplayIcon;
                });
        
        }
    }
}
