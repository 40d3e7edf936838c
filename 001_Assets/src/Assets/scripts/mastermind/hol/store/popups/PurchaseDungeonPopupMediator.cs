/*
 * Handles the dungeon purchase popup's buttons. The rewards button opens a loot popup for the
 * dungeon while the purchase popup stays open. Both payment buttons confirm the same way: they
 * close the popup and dispatch StorePurchaseDungeonSignal with the item, the currency of its first
 * cost and the view's stored confirm callback.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.main;
using mastermind.hol.store;
using Assets.scripts.mastermind.hol.common;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;
using Logger = mastermind.core.util.Logger;

namespace Assets.scripts.mastermind.hol.store.popups
{
    public class PurchaseDungeonPopupMediator : Mediator
    {
        [Inject]
        public PurchaseDungeonPopupView View { get; set; }
        [Inject] public StorePurchaseDungeonSignal StorePurchaseDungeonSignal { get; set; }
        [Inject] public IPopupManager   PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EventDelegate.Add(View.ViewRewardsButton.onClick, ShowRewards);

            // The view shows at most one of these buttons, chosen by the first cost's type, so
            // both can share OnConfirm.
            EventDelegate.Add(View.HardCurrencyButton.onClick, OnConfirm);
            EventDelegate.Add(View.GuildRestockButton.onClick, OnConfirm);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.ViewRewardsButton.onClick, ShowRewards);

            EventDelegate.Remove(View.HardCurrencyButton.onClick, OnConfirm);
            EventDelegate.Remove(View.GuildRestockButton.onClick, OnConfirm);
            base.OnRemove();
        }

        private void ShowRewards()
        {
            var lootView = PopupManager.LoadPopup<LootView>(Popups.LootView);

            // Loot is looked up with the item id used as a dungeon id.
            var dungeonLoot = StaticLootCategory.GetLootFromDungeonId(View.Item.Id);
            lootView.ShowLootItems(dungeonLoot);
        }

        void OnConfirm()
        {
            PopupManager.DismissPopup<PurchaseDungeonPopupView>();
            StorePurchaseDungeonSignal.Dispatch(View.Item, View.Item.Costs[0].Type, View.OnConfirm);
        }
    }
}
