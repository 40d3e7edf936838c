/*
 * Fills the dungeon purchase popup from the item's first cost entry and keeps the item and confirm
 * callback for the mediator to pass on. The dungeon icon is set once its atlas loads.
 */
using System;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.property;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.UI;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.store.popups
{
    public class PurchaseDungeonPopupView : PopupView 
    {
        [SerializeField] public UILabel SubHeaderLabel;
        [SerializeField] public UISprite DungeonIcon;

        [SerializeField] public UIButton ViewRewardsButton;

        [SerializeField] public UIButton HardCurrencyButton;
        [SerializeField] public UILabel HardCurrencyLabel;

        [SerializeField] public UIButton GuildRestockButton;
        [SerializeField] public UILabel GuildRestockLabel;

        internal IStaticItem Item;
        internal EventDelegate.Callback OnConfirm;

        public void Populate(IStaticItem dungeonItem, EventDelegate.Callback onConfirm)
        {
            SubHeaderLabel.SetKey(dungeonItem.DisplayName);

            // Only Costs[0] is read, so it must exist. HardCurrency shows the gem button,
            // CraftingMaterials shows the guild restock button, and any other type shows neither.
            HardCurrencyButton.gameObject.SetActive(dungeonItem.Costs[0].Type == CurrencyType.HardCurrency);
            // Both labels receive the same Buy amount; only the visible button's label is seen.
            HardCurrencyLabel.text = NumberFormatter.Format(dungeonItem.Costs[0].Buy);

            GuildRestockButton.gameObject.SetActive(dungeonItem.Costs[0].Type == CurrencyType.CraftingMaterials);
            GuildRestockLabel.text = NumberFormatter.Format(dungeonItem.Costs[0].Buy);
       
            // Stored after the labels are set; PurchaseDungeonPopupMediator reads both when a
            // payment button is clicked.
            Item = dungeonItem;
            OnConfirm = onConfirm;
            
            AtlasLoader.Instance.LoadAtlasForSprite(dungeonItem.DisplayIcon,
                (atlas) =>
                {
                    DungeonIcon.atlas = atlas;
                    DungeonIcon.spriteName = dungeonItem.DisplayIcon;
                });
        
        }
    }
}
