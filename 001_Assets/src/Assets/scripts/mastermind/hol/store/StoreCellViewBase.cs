/*
 * Fills the widgets shared by every store cell from one static item, and keeps a limited item's
 * countdown current. Populate stores the item and then sets the description, limited banner, name,
 * buy button object name and more-info visibility. It loads the icon atlas asynchronously and
 * finally calls RefreshLevel. RefreshDescription, RefreshLevel and Update all read the stored
 * Item, so Populate must run before any of them. Subclasses override Populate and RefreshLevel to
 * add guild content on top of this base fill.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.store.prefabs;
using mastermind.hol.util;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.store 
{
    public class StoreCellViewBase : strange.extensions.mediation.impl.View
    {
        /// <summary>
        /// Joined to the item name to rename the buy button's object; an item named "potion" gives
        /// "store_potion".
        /// </summary>
        private const string PREFIX = "store_";

        [SerializeField]
        public StoreCellCommon StoreCellCommon;
        [SerializeField]
        public UISprite CurrencyIcon;

        /// <summary>
        /// Set by Populate and dereferenced by RefreshDescription, RefreshLevel and Update.
        /// </summary>
        public IStaticItem Item;

        public virtual void Populate(IStaticItem item)
        {
            Item = item;
            RefreshDescription();
            
            StoreCellCommon.LimitedBanner.SetActive(item.IsLimited());
            StoreCellCommon.LimitedLabel.text = item.GetTimeRemaining();

            StoreCellCommon.NameLabel.SetKey(item.DisplayName);

            StoreCellCommon.BuyItemButton.transform.name = PREFIX + item.Name;
            
            StoreCellCommon.MoreInfoButton.gameObject.SetActive(item.Type == ItemType.Material || item.Type == ItemType.Enchant || item.HasLoot());

            // The callback runs once the atlas is loaded and uses the item parameter it captured,
            // not the Item field.
            AtlasLoader.Instance.LoadAtlasForSprite(item.DisplayIcon, (atlas) =>
            {
                StoreCellCommon.IconSprite.atlas = atlas;
                StoreCellCommon.IconSprite.spriteName = item.DisplayIcon;
            });
            RefreshLevel();
        }

        protected void RefreshDescription()
        {
            if(Item.IsEnchant() && Item.Affixes.Count > 0)
            {
                // For an enchant, the description shows its first affix at the player's current
                // rank level. Rank 0 falls back to the next rank, so a value still shows before
                // the rank is unlocked.
                IStaticItemUpgradeRank currentRank = Item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks);
                if(currentRank.Rank == 0)
                {
                    currentRank = Item.GetNextUpgradeRank();
                }
                StoreCellCommon.DescriptionLabel.SetKey(new LeveledAffix(Item.Affixes[0].StaticAffixIds[0], currentRank.Level, Item.Affixes[0], null).GetDisplayDescription());
            }
            else
            {
                StoreCellCommon.DescriptionLabel.SetKey(Item.Description);
            }
        }
        
        public virtual void RefreshLevel()
        {
            bool hasGuildStoreCost = Item.HasGuildStoreCost() && Item.HasRank();
            StoreCellCommon.ItemLevelLabel.gameObject.SetActive(hasGuildStoreCost);
            if(hasGuildStoreCost)
            {
                // The label is shown only when the item has both a guild store cost and a rank.
                // Rank 0 clears the text but leaves the label active.
                int level = Item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks).Rank;
                if(level > 0)
                {
                    StoreCellCommon.ItemLevelLabel.text = string.Format(LocalizationModel.Instance.Get("LEVEL_LABEL"), NumberFormatter.Format(level));
                }
                else 
                {
                    StoreCellCommon.ItemLevelLabel.text = string.Empty;   
                }
            }
        }
        
        /// <summary>
        /// Runs every frame, but rewrites the countdown only while the banner is active, which
        /// Populate set from IsLimited.
        /// </summary>
        protected override void Update()
        {
            if(StoreCellCommon.LimitedBanner.activeSelf)
            {
                StoreCellCommon.LimitedLabel.text = Item.GetTimeRemaining();
            }
        }
    }
}
