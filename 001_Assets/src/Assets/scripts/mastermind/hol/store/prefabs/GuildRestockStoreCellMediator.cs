/*
 * Mediates a guild restock cell; it listens for guild store changes and refreshes the view at once
 * on register. A buy click runs its checks in order: too little restock currency shows an error, a
 * dungeon item opens the dungeon purchase popup, an item at its last rank shows an error, and
 * anything else opens the upgrade popup. More info opens enchant details for ranked items.
 */
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.store.popups;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.main;

namespace Assets.scripts.mastermind.hol.store.prefabs
{
    class GuildRestockStoreCellMediator : StoreCellMediatorBase
    {
        [Inject] public GuildRestockStoreCellView View { get; set; }
        [Inject] public DeepLinkDungeonSignal DeepLinkDungeonSignal { get; set; }

        protected override StoreCellViewBase GetView()
        {
            return View;
        }

        public override void OnRegister()
        {
            base.OnRegister();
            RemoteDataModel.GuildStoreChanged += View.OnGuildStoreChanged;
            // Called right away so the cell reflects the current guild store state without waiting
            // for a change event.
            View.OnGuildStoreChanged();
        }

        public override void OnRemove()
        {
            RemoteDataModel.GuildStoreChanged -= View.OnGuildStoreChanged;
            base.OnRemove();
        }

        protected override void OnBuyItemClicked()
        {
            base.OnBuyItemClicked();

            // The currency check comes first, so 40 restock currency against a cost of 50 shows
            // the error even for a dungeon or max-rank item.
            if (RemoteDataModel.GuildStore.GuildRestockCurrency < View.Item.GetGuildRestockCost())
            {
                var errorPopup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                errorPopup.Populate(null, null, "NOT_ENOUGH_GUILD_RESTOCK_CURRENCY", true);
            }
			else if (View.Item.Type == ItemType.Dungeon)
			{
				var purchaseMandraksPopup =
					PopupManager.LoadPopup<PurchaseDungeonPopupView>(Popups.PurchaseDungeonPopupView);
				purchaseMandraksPopup.Populate(View.Item, delegate
				{
					// Unlike the gem store path, the dungeon is the first static dungeon in
					// GuildStore.PurchaseDungeonInfo, read when the confirm callback runs.
					DeepLinkDungeonSignal.Dispatch(new LoadWorldMapSignalParams
					{
						StaticDungeon = RemoteDataModel.GuildStore.PurchaseDungeonInfo.StaticDungeons.First()
					});
				});
			}
            else if(View.Item.GetNextUpgradeRank() == null)
            {
                var errorPopup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                errorPopup.Populate(null, null, "CANNOT_UPGRADE_RANK", true);
            }
            else
            {
                var upgradeView = PopupManager.LoadPopup<GuildUpgradeItemPopupView>(Popups.GuildUpgradeItemRank);
                upgradeView.Populate(View.Item);
            }
        }

        protected override void OnMoreInfoItemClicked()
        {
            // Unranked items fall back to the base more-info behavior.
            if (View.Item.HasRank())
            {
                var itemDetails = PopupManager.LoadPopup<ItemEnchantDetailsView>(Popups.ItemEnchantDetailsView);
                itemDetails.Populate(View.Item);
            }
            else
            {
                base.OnMoreInfoItemClicked();
            }
        }
    }
}
