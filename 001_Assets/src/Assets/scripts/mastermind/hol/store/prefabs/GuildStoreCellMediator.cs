/*
 * Connects a guild store cell to guild data and purchasing. On registration it subscribes the
 * view's own refresh to guild store changes and runs it once, so the cell matches current data.
 * The buy button is checked against guild rules before the amount selector opens.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.store;

namespace Assets.scripts.mastermind.hol.store.prefabs
{
    internal class GuildStoreCellMediator : StoreCellMediatorBase
    {
        [Inject] public GuildStoreCellView View { get; set; }

        protected override StoreCellViewBase GetView()
        {
            return View;
        }

        /// <summary>
        /// The base registration already subscribes RefreshLevel and the buttons. This adds the
        /// view's description and cost refresh.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            RemoteDataModel.GuildStoreChanged += View.OnGuildStoreChanged;
            View.OnGuildStoreChanged();
        }

        public override void OnRemove()
        {
            // Unsubscribes before the base removal, mirroring the registration order.
            RemoteDataModel.GuildStoreChanged -= View.OnGuildStoreChanged;
            base.OnRemove();
        }

        /// <summary>
        /// The base call hides the new marker first. The checks then run in order: guild
        /// membership, locked rank 0, and personal guild currency against cost. The first failure
        /// shows an error popup, and only an item that passes all three opens the purchase amount
        /// popup.
        /// </summary>
        protected override void OnBuyItemClicked()
        {
            base.OnBuyItemClicked();

            if(!RemoteDataModel.Player.IsGuildMember)
            {
                var errorView = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                errorView.Populate(null, null, "CANNOT_PERFORM_ACTION_OUTSIDE_OF_GUILD");
            }
            else if(View.Item.HasRank() && View.Item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks).Rank == 0)
            {
                var errorView = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                errorView.Populate(null, null, "GUILD_ITEM_LOCKED");
            } 
            else if(RemoteDataModel.Player.PersonalGuildCurrency < View.Item.GetGuildStoreCost())
            {
                var errorView = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                errorView.Populate(null, null, "NOT_ENOUGH_PERSONAL_GUILD_CURRENCY");
            }
            else
            {
                var purchaseView = PopupManager.LoadPopup<PurchaseAmountView>(Popups.StoreAmountSelector);
                purchaseView.LoadItem(View.Item, RemoteDataModel, PurchaseType.GuildItem);
            }
        }
    }
}
