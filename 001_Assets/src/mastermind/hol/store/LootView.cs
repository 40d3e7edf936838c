/*
 * A popup that lists loot as a grid of cells. For each entry it clones an equipment or material
 * cell template and lets the clone fill itself. Every call rebuilds the grid from scratch and then
 * resets the grid and scroll positions. The category and single-loot entry points both end in
 * ShowLootItems.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.util;
using UnityEngine;
using Logger = mastermind.core.util.Logger;

namespace mastermind.hol.store
{
    public class LootView : PopupView
    {
        [SerializeField]
        public UILabel SubHeader;

        [SerializeField]
        public UIScrollView ScrollView;

        [SerializeField]
        public UIGrid Grid;

        [SerializeField]
        public LootCellView EquipmentLootCellView;

        [SerializeField]
        public LootCellView MaterialLootCellView;

        public void ShowLootItems(List<IStaticLoot> lootList)
        {
            WidgetUtil.ClearChildren(Grid.gameObject);
            // The subheader comes only from the first entry's featured description; an empty list
            // or a null description clears it.
            SubHeader.SetKey(lootList.Count > 0 && lootList[0].FeaturedLootDescription != null ? lootList[0].FeaturedLootDescription : string.Empty);

            foreach(var loot in lootList)
            {
                switch(loot.Type)
                {
                    case LootType.Equipment:
                        var equipment = NGUITools.AddChild(Grid.gameObject, EquipmentLootCellView.gameObject);
                        equipment.GetComponent<LootCellView>().ShowLoot(loot);
                        break;
                    case LootType.Item:
                        var item = NGUITools.AddChild(Grid.gameObject, MaterialLootCellView.gameObject);
                        item.GetComponent<LootCellView>().ShowLoot(loot);
                        break;
                    // Soft currency has no cell and is logged as a warning; any other unlisted
                    // type is skipped silently.
                    case LootType.SoftCurrency:
                        Logger.Warn("LootCellView can't show LootType.SoftCurrency for static loot id: {0}; should isFeatured be off?", loot.Id);
                        break;
                }
            }

            ResetPositions();
        }

        public void ShowItemsInLootCategory(int lootCategoryGroupId)
        {
            var loot = StaticLootCategory.GetFeaturedLootInCategory(lootCategoryGroupId);
            ShowLootItems(loot);
        }

        public void ShowLootItem(IStaticLoot loot)
        {
            ShowLootItems(new List<IStaticLoot>{loot});
        }

        private void ResetPositions()
        {
            // The grid is repositioned first so the scroll view resets against the new layout.
            Grid.Reposition();
            ScrollView.ResetPosition();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Applies the layout again each time the popup is re-enabled.
            ResetPositions();
        }
    }
}
