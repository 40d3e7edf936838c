/*
 * Handles clicks on one row of the upcoming limited dungeon list by opening the loot popup with
 * that row's dungeon's possible loot.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.store;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_limited.popups
{
    public class UpcomingLimitedPopupCellMediator : Mediator
    {
        [Inject]
        public UpcomingLimitedPopupCellView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // The click handler is added on register and removed in OnRemove, so a destroyed cell
            // does not keep a delegate on the button.
            EventDelegate.Add(View.Button.onClick, OnViewClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.Button.onClick, OnViewClick);
        }

        private void OnViewClick()
        {
            LootView popup = PopupManager.LoadPopup<LootView>(Popups.LootView);
            // Relies on the cell having been populated first, because StaticDungeon is only set in
            // the view's Populate.
            popup.ShowLootItems(View.StaticDungeon.PossibleLoot());
        }
    }
}
