/*
 * Mediates a gem store cell. A buy click dispatches BuyItemSelectorSignal with the cell's item. A
 * ranked item that is still at rank 0 when registered listens for guild store changes, so its cell
 * can update.
 */
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.main;

namespace Assets.scripts.mastermind.hol.store.prefabs
{
    class GemsStoreCellMediator : StoreCellMediatorBase
    {
        [Inject] public GemsStoreCellView View { get; set; }
        [Inject] public BuyItemSelectorSignal BuyItemSelectorSignal { get; set; }

        protected override StoreCellViewBase GetView()
        {
            return View;
        }

        public override void OnRegister()
        {
            base.OnRegister();
            // Subscribes only when registered while locked; a cell registered at a rank above 0
            // never listens.
            if (View.Item.HasRank() && View.Item.GetCurrentUpgradeRank(GuildStore.PlayerItemRanks).Rank == 0)
                RemoteDataModel.GuildStoreChanged += View.OnGuildStoreChanged;      
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Unsubscribing without a check is harmless, because removing a handler that was never
            // added leaves a C# event unchanged.
            RemoteDataModel.GuildStoreChanged -= View.OnGuildStoreChanged;
        }

        protected override void OnBuyItemClicked()
        {
            base.OnBuyItemClicked();
            BuyItemSelectorSignal.Dispatch(View.Item);
        }

        protected override void OnMoreInfoItemClicked()
        {
            base.OnMoreInfoItemClicked();
        }
    }
}
